/*
 * Fixed drawing sizes, assigned once by the static constructor before first use.
 */
namespace Prod_SyteTro
{
	internal static class DrawingConstants
	{
		public static readonly int Rows;

		public static readonly int Columms;

		public static readonly double PenThickness;

		public static readonly double HalfOfPenThickness;

		static DrawingConstants()
		{
			DrawingConstants.Rows = 200;
			DrawingConstants.Columms = 10;
			DrawingConstants.PenThickness = 1;
			// This must run after PenThickness is assigned; placed earlier, it would read 0 and
			// give 0 instead of 0.5.
			DrawingConstants.HalfOfPenThickness = DrawingConstants.PenThickness / 2;
		}
	}
}
