/*
 * Calls the static VifyUserName methods against AccountServiceStub, which one IClassFixture
 * instance shares across this class. Changes such as renaming or removing a device persist between
 * tests, so each test works on its own device. An REA of 0 marks success, and any other value a
 * refusal. The last test points the client at a port nobody listens on and expects null from every
 * call. It restores the stub's address in finally so the other tests still reach it.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CustomSeries;
using Xunit;

namespace Tests
{
    public class VifyUserNameTests : IClassFixture<AccountServiceStub>
    {
        // Accounts, devices and samples of stubs/account_service.json.
        const string Demo = "1000000000000001", DemoPass = "12345678";
        const string Sensor = "2000000000000001", DoorSensor = "2000000000000002";

        readonly AccountServiceStub service;

        public VifyUserNameTests(AccountServiceStub service)
        {
            this.service = service;
        }

        [Fact]
        public void RegisteredAccountLogsInWithItsNuiAndPasswordOnly()
        {
            // The password mixes a space, Chinese text, & and =, characters that need escaping in
            // form or query text. The login below must return it unchanged.
            RegisterResult reg = VifyUserName.GetRegister("paraburn", "pw 中文&=");
            Assert.Equal(0, reg.REA);
            // The stub hands back a 16-digit NUI.
            Assert.Matches("^[0-9]{16}$", reg.NUI);

            LoginResult login = VifyUserName.GetAdminUserList(reg.NUI, "pw 中文&=");
            Assert.Equal(0, login.REA);
            Assert.Equal(reg.NUI, login.NUI);
            Assert.Equal("paraburn", login.NAME);
            Assert.Equal("pw 中文&=", login.PASS);
            Assert.Empty(login.DeviceList);

            // A wrong password gives a nonzero REA with a message and no account data.
            LoginResult wrong = VifyUserName.GetAdminUserList(reg.NUI, "pw");
            Assert.NotEqual(0, wrong.REA);
            Assert.False(string.IsNullOrEmpty(wrong.MSG));
            Assert.Null(wrong.NUI);
        }

        [Fact]
        public void ServerAddressIsReadFromTheTable()
        {
            ServerCfgValues cfg = VifyUserName.GetServeraddress(1);
            Assert.Equal(0, cfg.REA);
            Assert.Equal("127.0.0.1", cfg.CfgName);
            Assert.Equal(8007, cfg.CfgPort);
        }

        [Fact]
        public void ModifyGroupRenamesAndRegroupsOnlyWithThePassword()
        {
            // A bad password is refused before the valid rename is tried.
            Assert.NotEqual(0, VifyUserName.GetModifyGroupName(Demo, Sensor, "bad", "x", "y").REA);
            Assert.Equal(0, VifyUserName.GetModifyGroupName(Demo, Sensor, DemoPass, "客厅温湿度", "一楼").REA);

            // Single fails unless exactly one listed device has the Sensor id.
            DeviceListItem d = VifyUserName.GetAdminUserList(Demo, DemoPass).DeviceList.Single(x => x.did == Sensor);
            Assert.Equal("客厅温湿度", d.name);
            Assert.Equal("一楼", d.gp);
        }

        [Fact]
        public void RemovedDeviceIsNoLongerListed()
        {
            Assert.Equal(0, VifyUserName.DelDeviceId(Demo, DoorSensor).REA);

            LoginResult login = VifyUserName.GetAdminUserList(Demo, DemoPass);
            Assert.DoesNotContain(login.DeviceList, x => x.did == DoorSensor);
            Assert.Contains(login.DeviceList, x => x.did == Sensor);
            // A second removal of the same device is refused, since it is already gone.
            Assert.NotEqual(0, VifyUserName.DelDeviceId(Demo, DoorSensor).REA);
        }

        [Fact]
        public void HistoryIsFilteredByTypeTimeAndCount()
        {
            // Type "1", the 08:30 to 12:00 window and a count of "2" must yield exactly the 09:00
            // and 10:00 samples.
            SensorHistoryResult res = VifyUserName.GetSensorHistoryData(Demo, "1", "2024-05-01 08:30:00", "2024-05-01 12:00:00", "2");
            Assert.Equal(0, res.REA);
            Assert.Equal(new[] { "2024-05-01 09:00:00", "2024-05-01 10:00:00" }, res.data.Select(x => x.MST));
            Assert.All(res.data, x => Assert.Equal((ushort)1, x.STY));
            Assert.Equal(Sensor, res.data[0].SUI);
            Assert.Equal("26.3", res.data[0].SD);
            Assert.Equal((byte)4, res.data[0].SDL);
        }

        [Fact]
        public void EveryCallGivesNullWhenTheServiceIsDown()
        {
            // Binding port 0 lets the system pick a free port. Stopping the listener at once
            // leaves nothing there, so connections are refused.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // SetServer is static, so it affects every call until the finally restores the stub's
            // address.
            AccountServiceStub.SetServer("127.0.0.1:" + port);
            try
            {
                Assert.Null(VifyUserName.GetRegister("paraburn", "12345678"));
                Assert.Null(VifyUserName.GetAdminUserList(Demo, DemoPass));
                Assert.Null(VifyUserName.GetServeraddress(0));
                Assert.Null(VifyUserName.GetModifyGroupName(Demo, Sensor, DemoPass, "a", "b"));
                Assert.Null(VifyUserName.DelDeviceId(Demo, Sensor));
                Assert.Null(VifyUserName.GetSensorHistoryData(Demo, "1", "", "", "1"));
            }
            finally
            {
                AccountServiceStub.SetServer(service.Address);
            }
        }
    }
}
