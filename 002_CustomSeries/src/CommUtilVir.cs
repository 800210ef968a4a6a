/*
 * Holds only string constants for reply lines shaped "+KEY:result", including two composite format
 * templates for RTU read replies; the class has no state or methods.
 */
using CustomRTU;
using System.Dynamic;
using System.Management;
using System.Media;


namespace CustomSeries
{
    /// <summary>
    /// dtu类型：透传RTU类型数据
    /// </summary>
    internal class CommUtilVir
    {
        #region 变量
        public const string AutoClrSuccess = "+AUTOCLR:OK";
        public const string AutoClrFailed = "+AUTOCLR:EEROR";
        public const string AutoFormSuccess = "+AUTOFORM:OK";
        public const string AutoFormFailed = "+AUTOFORM:EEROR";
        public const string AutoCFGSuccess = "+AUTOCFG:OK";
        public const string AutoCFGFailed = "+AUTOCFG:ERROR";
        public const string AutoRTUOK = "+RTU:OK";
        /// <summary>
        /// Composite format string with three placeholders followed by a literal ERROR, so
        /// formatting it needs three arguments.
        /// </summary>
        public const string AutoRTUFailed = "+RTU_READ:{0},{1},{2},ERROR";

        /// <summary>
        /// Shares the first three fields with the failure template, but a fourth placeholder takes
        /// the place of ERROR.
        /// </summary>
        public const string AutoRTURightData = "+RTU_READ:{0},{1},{2},{3}";
        #endregion

    }
}
