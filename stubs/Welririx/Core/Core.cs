// Stand-in for the Welririx framework: the core value types (Result, null defaults, conversions, asset type codes).
namespace Welririx.Core
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Outcome of a framework or component call.
    /// </summary>
    public sealed class Result
    {
        /// <summary>
        /// The call succeeded.
        /// </summary>
        public static readonly Result Success = new Result(true, false);
        /// <summary>
        /// The call succeeded but found nothing.
        /// </summary>
        public static readonly Result NoDataFound = new Result(true, true);

        private Result(bool isSuccess, bool isNoDataFound)
        {
            this.IsSuccess = isSuccess;
            this.IsNoDataFound = isNoDataFound;
        }

        public bool IsSuccess { get; }

        public bool IsNoDataFound { get; }

        /// <summary>
        /// Joins two results: success when both succeed, no data found when either found nothing.
        /// </summary>
        public static Result operator +(Result left, Result right)
        {
            return new Result(left.IsSuccess && right.IsSuccess, left.IsNoDataFound || right.IsNoDataFound);
        }
    }

    /// <summary>
    /// Values that stand for "no value".
    /// </summary>
    public static class NullDefault
    {
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
    }

    /// <summary>
    /// Lenient conversions: null, empty and unreadable values give the type's empty value.
    /// </summary>
    public static class Converter
    {
        public static string CastToString(object value)
        {
            return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static int CastToInt(object value)
        {
            int result;
            if (value is string || value is DBNull || value == null)
            {
                int.TryParse(CastToString(value), NumberStyles.Integer, CultureInfo.CurrentCulture, out result);
            }
            else
            {
                result = Convert.ToInt32(value, CultureInfo.CurrentCulture);
            }
            return result;
        }

        public static double CastToDouble(object value)
        {
            double result;
            if (value is string || value is DBNull || value == null)
            {
                double.TryParse(CastToString(value), NumberStyles.Float, CultureInfo.CurrentCulture, out result);
            }
            else
            {
                result = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            return result;
        }
    }

    /// <summary>
    /// Product-defined asset type codes.
    /// </summary>
    public enum AssetType
    {
        System = 1,
        Roadway = 100
    }

    /// <summary>
    /// Asset type codes of the linear assets.
    /// </summary>
    public enum AssetTypeIndexes
    {
        Road = 100,
        Linear = 101
    }
}
