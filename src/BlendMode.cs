/*
 * Integer codes for blending modes; values run from 1 to 35 but skip 17, 18 and 29, so the codes
 * are not contiguous.
 */
namespace Lanviro
{
	public enum BlendMode
	{
		NORMAL = 1,
		OVERLAY = 2,
		HARDLIGHT = 3,
		SOFTLIGHT1 = 4,
		SOFTLIGHT2 = 5,
		SCREEN = 6,
		DARKEN = 7,
		LIGHTEN = 8,
		COLORDODGE1 = 9,
		COLORDODGE2 = 10,
		SOFTDODGE = 11,
		COLORBURN1 = 12,
		COLORBURN2 = 13,
		SOFTBURN = 14,
		REFLECT = 15,
		GLOW = 16,
		MULTIPLY = 19,
		ADDITIVE = 20,
		SUBTRACT = 21,
		DIFFERENCE = 22,
		NEGATION = 23,
		EXCLUSION = 24,
		XOR = 25,
		AND = 26,
		OR = 27,
		STAMP = 28,
		RGB_R1 = 30,
		RGB_G1 = 31,
		RGB_B1 = 32,
		RGB_R2 = 33,
		RGB_G2 = 34,
		RGB_B2 = 35,
	}
}
