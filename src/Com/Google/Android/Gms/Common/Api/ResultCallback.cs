/*
 * Declares a result that exposes a status, and a generic callback that receives such results.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus ();
	}

	public interface ResultCallback<R> where R: Result
	{
		void onResult (R arg_Result_1);
	}
}
