/*
 * Holds a user's record as four strings, each exposed by a property that reads and writes its
 * private field without checks, so null or any text passes through unchanged.
 */
using System;

namespace BusMapProject.BUS.DataTransferObject
{
    public class UserInfoDTO
    {
        private string strUserID;
        public string UserID
        {
            get { return strUserID; }
            set { strUserID = value;  }
        }
        private string strFacebookID;
        public string FacebookID
        {
            get { return strFacebookID; }
            set { strFacebookID = value; }
        }
        /// <summary>
        /// Kept as text rather than a System.DateTime, so nothing is parsed or format-checked.
        /// </summary>
        private string strDateTime;
        public string DateTime
        {
            get { return strDateTime; }
            set { strDateTime = value; }
        }
        private string strShareTime;
        public string ShareTime
        {
            get { return strShareTime; }
            set { strShareTime = value; }
        }

    }
}
