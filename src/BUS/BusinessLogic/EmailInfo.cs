/*
 * Holds the parts of one email message: the sender address, a sendFrom value, a sender password,
 * the subject, a body comment, the recipient and a name, plus a slot for an exception. Every
 * property is a bare get/set over its own field, with no validation or defaults.
 */
namespace BusMapProject.BUS.BusinessLogic
{
    public class EmailInfo
    {
        string _fromAddress;
        public string fromAddress
        {
            get { return _fromAddress; }
            set { _fromAddress = value; }
        }

        string _sendFrom;
        public string sendFrom
        {
            get { return _sendFrom; }
            set { _sendFrom = value; }
        }

        string _fromPassword;
        public string fromPassword
        {
            get { return _fromPassword; }
            set { _fromPassword = value; }
        }

        string _subject;
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        string _sendTo;
        public string sendTo
        {
            get { return _sendTo; }
            set { _sendTo = value; }
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Slot where a caller can record a failure for later reading; nothing here assigns it, so
        /// it stays null until set.
        /// </summary>
        System.Exception _error;
        public System.Exception Error
        {
            get { return _error; }
            set { _error = value; }
        }

    }
}
