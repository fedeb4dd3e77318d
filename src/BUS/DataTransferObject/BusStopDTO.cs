using System;

namespace BusMapProject.BUS.DataTransferObject
{
    public class BusStopDTO
    {
        #region Method
        /// <summary>
        /// Hàm khởi tạo
        /// </summary>
        /// <param name="ID">ID của trạm xe bus</param>
        /// <param name="Name">Tên của trạm xe bus</param>
        /// <param name="x">Tọa độ X</param>
        /// <param name="y">Tọa độ Y</param>
        /// <param name="stt">Trạng thái trạm bus</param>
        public BusStopDTO(string ID, string Name, float x, float y, int stt)
        {
            strBusStopID = ID;
            strBusStopName = Name;
            fBusStopCoorX = x;
            fBusStopCoorY = y;
            iBusStopStatus = stt;
        }
        public BusStopDTO(string nodein)
        {
            this.strBusStopID = nodein;
        }
        public void setnode(string nodein)
        {
            this.strBusStopID = nodein;
        }
        public BusStopDTO()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// ID của trạm xe bus
        /// </summary>
        String strBusStopID;
        public String BusStopID
        {
            get { return strBusStopID; }
            set { strBusStopID = value; }
        }
        /// <summary>
        /// Tên của trạm xe bus
        /// </summary>
        String strBusStopName;
        public String BusStopName
        {
            get { return strBusStopName; }
            set { strBusStopName = value; }
        }
        /// <summary>
        /// Tọa độ X
        /// </summary>
        float fBusStopCoorX;
        public float BusStopCoorX
        {
            get { return fBusStopCoorX; }
            set { fBusStopCoorX = value; }
        }
        /// <summary>
        /// Tọa độ Y
        /// </summary>
        float fBusStopCoorY;
        public float BusStopCoorY
        {
            get { return fBusStopCoorY; }
            set { fBusStopCoorY = value; }
        }
        /// <summary>
        /// Trạng thái trạm bus
        /// </summary>
        int iBusStopStatus;
        public int BusStopStatus
        {
            get { return iBusStopStatus; }
            set { iBusStopStatus = value; }
        }
        #endregion
    }
}
