/*
 * Runs the registration dialog: the submit handler checks the nickname and passwords, opens a TCP
 * connection and sends a registration package. The client's callbacks are hooked up in the
 * constructor, so the reply that arrives later reaches SetMessage. Only the registration operation
 * code is acted on there, and other codes are ignored.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Biomedical
{
    public partial class register : Form
    {

        TCPClient client = new TCPClient();
        public register()
        {
            InitializeComponent();
            client.SetMessage = SetMessage;
            client.Close = CloseSocket;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }
        private void SetMessage(TcpClient tcpclient, CaltaVioProtocolPackage pack)
        {
            switch (pack.PO)
            {
                case ProtocolOperator.OpForeverRegister:
                    CaltaVioReturnRegisterResult res = new CaltaVioReturnRegisterResult();
                    if (res.SetAnalyzeMessagePackage(pack.PD))
                    {
                        // RAE 0 is treated as success and shows the new number NUI, while any
                        // other value reports failure. The connection is closed either way once
                        // the reply parses.
                        if (res.RAE == 0)
                        {
                            MessageBox.Show("申请的BB号为:" + res.NUI);
                        }
                        else
                        {
                            MessageBox.Show("申请的BB号失败");
                        }
                        tcpclient.Client.Disconnect(false);
                    }
                    break;
                default:
                    break;
            }
        }
        private void CloseSocket(object obj)
        {

        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            //name:密码校验
            string name = tbNiceName.Text.Trim();
            string psw = tbPassword.Text.Trim();
            string cpsw = tbConfirmPwd.Text.Trim();
            // Checks run in order and stop at the first failure: empty nickname, empty password, a
            // password under 6 characters after trimming, then a mismatch with the trimmed
            // confirmation.
            if (name == "")
            {
                MessageBox.Show("用户的昵称为空");
                return;
            }
            if (psw == "")
            {
                MessageBox.Show("密码为空");
                return;
            }
            if (psw.Length < 6)
            {
                MessageBox.Show("密码不能少于6位");
                return;
            }
            if (!psw.Equals(cpsw))
            {
                MessageBox.Show("输入密码和确认密码不一致");
                return;
            }
            // Nothing is sent unless the connection opens; the server's answer comes back later
            // through SetMessage.
            if (!client.Connect())
            {
                MessageBox.Show("没有网络，连接失败");
                return;
            }
            byte[] data = P2PLib.P2P_SendRegister(name, psw);
            client.sendmessage(data);
        }

        private void btnCanncel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
