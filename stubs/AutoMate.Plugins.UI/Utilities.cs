// Stand-in for the host's utility and exception types that the plug-in calls.
namespace AutoMate.Utilities.v10
{
    using System;

    public static class StringUtilities
    {
        /// <summary>Parses text to an enum value, ignoring case; the default for empty or unknown text.</summary>
        public static T StringToEnum<T>(string value, T defaultValue) where T : struct
        {
            T result;
            if (!string.IsNullOrWhiteSpace(value) && Enum.TryParse<T>(value.Trim(), true, out result) && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }
            return defaultValue;
        }
    }
}

namespace Engine.Activities.Exceptions
{
    using System;

    /// <summary>Stand-in for the host engine's activity failure: an error code and its message.</summary>
    public class ActivityException : Exception
    {
        private readonly Enum errorCode;

        public ActivityException(Enum errorCode, string message)
            : base(message)
        {
            this.errorCode = errorCode;
        }

        public ActivityException(Enum errorCode, string format, params object[] args)
            : base(string.Format(format, args))
        {
            this.errorCode = errorCode;
        }

        public Enum ErrorCode
        {
            get { return errorCode; }
        }
    }
}
