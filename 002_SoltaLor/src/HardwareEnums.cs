namespace RenvaZo
{
    /// <summary>
    /// Each value equals the AD channel number it names.
    /// </summary>
    enum CurLimit_Source
    {
        USED_AD1 = 1,       //Shunt resistor : 2.5 Milli-Ohm
        USED_AD3 = 3,       //Shunt resistor : 2.5 Milli-Ohm
		USED_AD13 = 13,      //Shunt resistor : 0.25 Milli-Ohm
    };

    /// <summary>
    /// Each value equals its gain factor.
    /// </summary>
    enum HW_AmpGain
    {
        Gain2 = 2,
        Gain4 = 4,
        Gain8 = 8,
        Gain16 = 16,
    };
}
