// Stand-in for the Play services types that src/Com names (Com.Google.Android.Gms.Common.Api):
// empty, nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
