/*
 * Holds a map point as X and Y coordinate strings together with a radius string, exposed through
 * plain get/set properties with no conversion or validation.
 */
using System;

namespace BusMapProject.BUS.DataTransferObject
{
    public class UpdateMapDTO
    {
        private String strBusStopCoorX;
        private String strBusStopCoorY;
        private String strRadius;
        public String BusStopCoorX
        {
            get { return strBusStopCoorX; }
            set { strBusStopCoorX = value; }
        }

        public String BusStopCoorY
        {
            get { return strBusStopCoorY; }
            set { strBusStopCoorY = value; }
        }

        public String Radius
        {
            get { return strRadius; }
            set { strRadius = value; }
        }        
    }
}
