/*
 * Declares an empty data-transfer class with only a parameterless constructor.
 */
namespace BusMapProject.BUS.DataTransferObject
{
    public class FindBusPathDTO
    {
        public FindBusPathDTO()
        {

        }
    }
}
