using System;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    /// <summary>
    /// Returns the directory id of the user shown under this display name, or null.
    /// </summary>
    public delegate string GetUserIdByDisplay(string display);

    public static class Result
    {
        /// <summary>
        /// Runs next on the value; a failure is passed on untouched.
        /// </summary>
        public static Result<TOut, TError> Apply<TIn, TOut, TError>(Result<TIn, TError> result, Func<TIn, Result<TOut, TError>> next)
        {
            return result.Success ? next(result.Value) : result.ErrorReason;
        }
    }
}

namespace DalsaVio._Types
{
    /// <summary>
    /// A value, or the reason there is none.
    /// </summary>
    public sealed class Result<TValue, TError>
    {
        /// <summary>
        /// A failure may still carry the value built before it (UserService.AddUser).
        /// </summary>
        public Result(bool success, TValue value, TError errorReason)
        {
            Success = success;
            Value = value;
            ErrorReason = errorReason;
        }

        public bool Success { get; private set; }
        public bool Failure { get { return !Success; } }
        public TValue Value { get; private set; }
        public TError ErrorReason { get; private set; }

        public static implicit operator Result<TValue, TError>(TValue value)
        {
            return new Result<TValue, TError>(true, value, default(TError));
        }

        public static implicit operator Result<TValue, TError>(TError errorReason)
        {
            return new Result<TValue, TError>(false, default(TValue), errorReason);
        }
    }
}
