/*
 * Twelve paper sizes numbered 1 to 12: Custom first, then A0 to A5, B5 and four others.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
///<exclude/>
	public enum PrintPaperSize
	{
		Custom = 1,
		A0 = 2,
		A1 = 3,
		A2 = 4,
		A3 = 5,
		A4 = 6,
		A5 = 7,
		B5 = 8,
		Letter = 9,
		Legal = 10,
		Executive = 11,
		EnvDL = 12,
	}
}
