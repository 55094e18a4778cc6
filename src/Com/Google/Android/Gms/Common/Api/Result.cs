/*
 * Declares Play Services callback types: a Result exposes its Status, and a ResultCallback
 * receives a result of a type constrained to Result.
 */
using GooglePlayGames.Android;
using UnityEngine;
using GooglePlayGames.BasicApi;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
