/*
 * Runs a register-then-login round trip against the account service: the NUI from registration is
 * the login name for the second call, and a null answer from either call ends with exit code 1.
 */
using System;
using CustomSeries;

namespace CustomSeriesExample
{
    // Registers an account with the account service named by "serverip" in App.config, logs in
    // with the NUI it hands back and prints both answers.
    class Program
    {
        static int Main(string[] args)
        {
            // Without arguments a fixed default name and password are used.
            string name = args.Length > 0 ? args[0] : "paraburn";
            string pass = args.Length > 1 ? args[1] : "12345678";

            RegisterResult reg = VifyUserName.GetRegister(name, pass);
            if (reg == null)
            {
                Console.WriteLine("Register: no answer from the account service");
                return 1;
            }
            Console.WriteLine("Register: REA={0} NUI={1} MSG={2}", reg.REA, reg.NUI, reg.MSG);

            LoginResult login = VifyUserName.GetAdminUserList(reg.NUI, pass);
            if (login == null)
            {
                Console.WriteLine("Login: no answer from the account service");
                return 1;
            }
            Console.WriteLine("Login: REA={0} NUI={1} NAME={2} PASS={3} MSG={4}", login.REA, login.NUI, login.NAME, login.PASS, login.MSG);
            // A null DeviceList prints no devices instead of throwing.
            foreach (DeviceListItem d in login.DeviceList ?? new System.Collections.Generic.List<DeviceListItem>())
                Console.WriteLine("  device {0} {1} group {2}", d.did, d.name, d.gp);
            // Exit code 0 only when the login's REA is 0.
            return login.REA == 0 ? 0 : 1;
        }
    }
}
