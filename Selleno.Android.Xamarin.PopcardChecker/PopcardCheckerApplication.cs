using Android.App;
using Selleno.Android.Xamarin.PopcardChecker.Data;
using Selleno.Android.Xamarin.PopcardChecker.Interfaces;
using Selleno.Android.Xamarin.PopcardChecker.Services;
using TinyIoC;

namespace Selleno.Android.Xamarin.PopcardChecker
{
    /// <summary>
    /// The app's start: registers the product repository and the product service the activities
    /// resolve.
    /// </summary>
    public class PopcardCheckerApplication : Application
    {
        public override void OnCreate()
        {
            base.OnCreate();
            TinyIoCContainer.Current.Register<IRepository, ProductRepository>();
            TinyIoCContainer.Current.Register<IService, ProductService>();
        }
    }
}
