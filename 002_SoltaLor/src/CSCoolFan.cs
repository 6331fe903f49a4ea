/*
 * Cool-fan parameter set that adds one unsigned 16-bit motor base speed field to the shared
 * parameters.
 */
namespace RenvaZo
{
    public class CSCoolFan : CSCommonParam
    {
        public CSCoolFan()
        {

        }

        /**Magic参数**/
        public ushort MotorBaseSpd;
    }
}
