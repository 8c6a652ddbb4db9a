// Stand-in for the Play services type that src/Com names (Com.Google.Android.Gms.Games.Stats):
// empty, nothing calls it.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
