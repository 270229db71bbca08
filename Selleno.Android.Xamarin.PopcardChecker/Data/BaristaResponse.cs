using System.Collections.Generic;
using Android.App;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.Barista.Communications;

namespace Selleno.Android.Xamarin.PopcardChecker.Data
{
    public class BaristaResponse
    {
        public Dictionary<string, string[]> Children = new Dictionary<string, string[]>();
        public ITSOShell ParsedShell { get; set; }
        public Activity Context { get; set; }
        public PollForCardResponse Response { get; private set; }

        /// <summary>
        /// Session may be null, and ParsedShell then stays unset. Response defaults to null when no
        /// poll result is passed.
        /// </summary>
        public BaristaResponse(Activity context, Session session, PollForCardResponse response = null)
        {
            if (session != null) ParsedShell = session.ParsedShell;
            Context = context;
            Response = response;
        }
    }
}
