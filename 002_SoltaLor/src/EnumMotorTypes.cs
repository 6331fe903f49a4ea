/*
 * Two motor kinds, numbered from one, so zero names neither.
 */
namespace RenvaZo
{
    public enum EnumMotorTypes
    {
        Cool_Fan = 1,
        Fridge = 2
    }
}
