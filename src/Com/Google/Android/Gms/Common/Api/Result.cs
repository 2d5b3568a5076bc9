/*
 * Interfaces for a result that reports a Status, and a callback receiving one.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	using Status = Com.Google.Android.Gms.Common.Api.Status;

	public interface Result
	{
		Status getStatus();
	}

	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
}
