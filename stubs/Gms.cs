// Stand-in for Google Play services: the one type that Result.cs names.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
