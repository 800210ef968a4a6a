/*
 * Pairs a number with text and formats two carriage-return-terminated strings from them: a
 * "BBF+GETPARA=" request and a "+Para:" reply, both empty when the text is null or empty.
 */
namespace CustomSeries
{
    public class CommandItem
    {
        int number;
        /// <summary>
        /// Private, so the number can only be set through the constructor.
        /// </summary>
        private int Number
        {
            get { return number; }
            set { number = value; }
        }
        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public CommandItem(int _number, string _value)
        {
            Number = _number;
            Text = _value;
        }
        public string SelectCommand
        {
            get {
                if (string.IsNullOrEmpty(Text))
                    return "";
                else
                    return string.Format("BBF+GETPARA={0}\r", Number);
            }
        }

        public string SelectResult
        {
            get { 
                // For example, number 3 with text "abc" gives "+Para:3,abc\r".
                if (string.IsNullOrEmpty(Text))
                    return "";
                else
                    return string.Format("+Para:{0},{1}\r", Number, Text);
            }
        }
    }
}
