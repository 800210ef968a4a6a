/*
 * Hosts a UserControlDianPinItem in a form and captures each string it passes to SendCommand. It
 * sets the private combo box and text boxes by reflection and calls btnSet_Click. Each test then
 * checks the IOSET command text, or that nothing was sent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CustomRTU;
using Xunit;

namespace Tests
{
    public class UserControlDianPinItemTests : IDisposable
    {
        readonly Form form = new Form();
        readonly UserControlDianPinItem item = new UserControlDianPinItem();
        readonly List<string> sent = new List<string>();

        public UserControlDianPinItemTests()
        {
            form.Controls.Add(item);
            // Creating the hosted form gives the control a binding context, which a ComboBox bound
            // through DataSource needs before it fills Items.
            form.CreateControl();
            item.SendCommand = sent.Add;
        }

        public void Dispose() { form.Dispose(); }

        T Field<T>(string name)
        {
            return (T)typeof(UserControlDianPinItem).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
        }

        string Set(int idx, string mode, string p1, string p2)
        {
            item.IDX = idx;
            Field<ComboBox>("comboModel").SelectedItem = mode;
            Field<TextBox>("tbParam1").Text = p1;
            Field<TextBox>("tbParam2").Text = p2;
            sent.Clear();
            typeof(UserControlDianPinItem).GetMethod("btnSet_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { null, EventArgs.Empty });
            // Returns null when nothing was sent, otherwise only the first command.
            return sent.Count == 0 ? null : sent[0];
        }

        [Fact]
        public void SetBuildsTheIosetCommandForEachForm()
        {
            // The second field is the code the test expects for each choice: 2, 1, 3, 4 and 0
            // below.
            Assert.Equal("BBF+IOSET=2,2,1\r\n", Set(2, "数字输出", "1", ""));
            // A whitespace-only first parameter is dropped with its comma.
            Assert.Equal("BBF+IOSET=2,2\r\n", Set(2, "数字输出", " ", ""));
            Assert.Equal("BBF+IOSET=1,1,0.5\r\n", Set(1, "输入", "0.5", ""));
            Assert.Equal("BBF+IOSET=3,3,2,5\r\n", Set(3, "电压采样", "2", "5"));
            Assert.Equal("BBF+IOSET=3,4,2\r\n", Set(3, "电流采样", "2", ""));
            // An empty first parameter keeps its empty field when a second one follows, giving
            // ",,5".
            Assert.Equal("BBF+IOSET=3,3,,5\r\n", Set(3, "电压采样", "", "5"));
            Assert.Equal("BBF+IOSET=4,0\r\n", Set(4, "关闭", "", ""));
        }

        [Fact]
        public void PinsFromSevenOfferNoSamplingAndDigitalInputKeepsItsCode()
        {
            item.IDX = 7;
            ComboBox combo = Field<ComboBox>("comboModel");
            // From pin 7 the list has four choices and no sampling entries; digital input is still
            // code 5.
            Assert.Equal(4, combo.Items.Count);
            Assert.DoesNotContain("电压采样", (IEnumerable<string>)combo.DataSource);
            Assert.Equal("BBF+IOSET=7,5\r\n", Set(7, "数字输入", "", ""));
        }

        [Fact]
        public void NothingIsSentWithoutSendCommand()
        {
            item.IDX = 2;
            // With no SendCommand the handler must neither send nor throw; Invoke would surface an
            // exception.
            item.SendCommand = null;
            Field<ComboBox>("comboModel").SelectedItem = "数字输出";
            typeof(UserControlDianPinItem).GetMethod("btnSet_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { null, EventArgs.Empty });
            Assert.Empty(sent);
        }
    }
}
