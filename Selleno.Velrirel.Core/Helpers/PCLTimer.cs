using System.Threading.Tasks;

namespace Selleno.Velrirel.Core.Helpers
{
    public static class PCLTimer
    {
        public static void Sleep(int milliseconds)
        {
            Task.Delay(milliseconds).Wait();
        }
    }
}
