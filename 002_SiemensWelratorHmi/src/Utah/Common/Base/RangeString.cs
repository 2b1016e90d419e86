/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class RangeString
    {


        public RangeString()
        {

        }
    }
}
