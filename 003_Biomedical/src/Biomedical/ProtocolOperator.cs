/*
 * Gathers the protocol's one-byte operation codes as named constants, so handlers can compare or
 * write a code byte by name rather than by literal. Because they are const, C# copies their values
 * into each assembly that uses them at compile time, so changing a value requires rebuilding those
 * callers.
 */
namespace Biomedical
{
    public static class ProtocolOperator
    {
        public const byte OpHeartPack = 0;
        public const byte OpLogin = 0x0a;
        public const byte OpLogout = 0x0b;
        public const byte OpForeverRegister = 0x0c;
        /// <summary>
        /// The codes are grouped by topic, not by value, so this 0x47 sits among the registration
        /// codes. Every value in the class is distinct, so a switch over them has no duplicate case
        /// labels; check the whole list before adding a code.
        /// </summary>
        public const byte OpGroupName = 0x47;
        public const byte OpTempRegister = 0x0d;

        public const byte OpGetDeviceList = 0x0f;

        public const byte OpGetOfflineData = 0x15;

        public const byte OpAddFriend = 0x17;

        public const byte OpDeviceOnLine = 0x1c;

        public const byte OpTextPack = 0x1d;
        public const byte OpBindingAct = 0x1f;
        public const byte OpStopBindingAct = 0x20;

        public const byte OpUpdatePassword = 0x21;

        public const byte OpNotifyPack = 0x22;

        public const byte OpSoftUpdateVersion = 0x23;

        public const byte OpSetWorkingStatus = 0x24;
        public const byte OpSelectWorkingStatus = 0x25;
        public const byte OpSelectWorkingStatusReturn = 0x26;
        public const byte OpDefaultSetWorkingStatus = 0x27;
        public const byte OpRequestImmediateRetSensorData1 = 0x28;
        public const byte OpRequestImmediateSensorData = 0x29;
        public const byte OpRequestImmediateRetSensorData2 = 0x2a;
        public const byte OpRequestStopGetSensorData = 0x2b;
        public const byte OpAcceptSensorData = 0x2d;
        public const byte OpSensorCheckTime = 0x2e;

        public const byte OpKickAway = 0x3c;
        public const byte OpUpdateUserInfo = 0x3d;
        public const byte OpUpdateUserListRemark = 0x3e;
        public const byte OpSaveDeviceIdInfo = 0x3f;
        public const byte OpUpdateUserHp = 0x40;
        public const byte OpSetsensorWorkingStatus = 0x41;
        public const byte OpSensorBasicInfo = 0x42;
        public const byte OpSensorRequestBasicData = 0x43;
        public const byte OpSensorOnlineStatus = 0x44;

        public const byte OpAddFriendResult = 0x46;

        public const byte OpGetSensorName = 0x50;

        public const byte OpDeleteDeviceId = 0x51;
        public const byte OpDeleteGeTtableId= 0x52;

        /// <summary>
        /// This is the highest value, well above the 0x00–0x52 range used by the other codes.
        /// </summary>
        public const byte OpDeviceListEnd = 0xFC;
    }
}
