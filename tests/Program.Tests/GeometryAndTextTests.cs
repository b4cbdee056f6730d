/*
 * Checks Module1's plane geometry helpers, tolerant comparisons, number checks and string cleaners
 * on fixed inputs. CalcWkl answers in degrees and the _B variants in radians. The string checks
 * run on terminated ANSI bytes from Native.Ansi, which the cleaners change in place.
 */
using Xunit;

public unsafe class GeometryAndTextTests
{
	[Fact]
	public void PlaneGeometry()
	{
		Assert.Equal(5.0, Module1.Abstand2Pkt(0, 0, 3, 4), 12);
		// CalcWkl(3, 4) is atan2(4, 3) in degrees, 53.13. (0, -1) comes out as 270, not -90, so
		// the result stays in the range 0 to 360.
		Assert.Equal(53.130102354, Module1.CalcWkl(3, 4), 6);
		Assert.Equal(270.0, Module1.CalcWkl(0, -1), 12);
		Assert.Equal(3.926990817, Module1.CalcWkl_B(-1, -1), 6);
		// The _B variant answers in radians: (0, -2) gives 3π/2.
		Assert.Equal(4.71238898038469, Module1.CalcWkl_B(0, -2), 12);
		Assert.Equal(330.0, Module1.NormWinkel_360(-30), 12);
		Assert.Equal(-90.0, Module1.NormWinkel_180(270), 12);
		Assert.Equal(0.5, Module1.dsin(30), 12);
		Assert.Equal(45.0, Module1.datan2(1, 1), 12);
		double x, y;
		// From (1, 1) at 90 degrees and distance 2 the point is (1, 3). The call returns 0 and
		// hands the point back through the pointers.
		Assert.Equal(0, Module1.PunktImWinkelUndAbstand(1, 1, 90, 2, &x, &y));
		Assert.Equal(1.0, x, 12);
		Assert.Equal(3.0, y, 12);
	}

	[Fact]
	public void ArcOpeningAngleWrapsThroughZeroInBothDirections()
	{
		// A quarter circle around the origin from (1, 0) to (0, 1).
		Assert.Equal(System.Math.PI / 2, Module1.CalcOeffnungswinkel_B(1, 1, 0, 0, 1, 0, 0), 12);
		// With 2 as the first argument the same two points go the other way round the circle,
		// 3π/2.
		Assert.Equal(3 * System.Math.PI / 2, Module1.CalcOeffnungswinkel_B(2, 1, 0, 0, 1, 0, 0), 12);
		// Swapping start and end with 1 also gives 3π/2.
		Assert.Equal(3 * System.Math.PI / 2, Module1.CalcOeffnungswinkel_B(1, 0, 1, 1, 0, 0, 0), 12);
		// Equal start and end give a full circle, 2π, not 0.
		Assert.Equal(2 * System.Math.PI, Module1.CalcOeffnungswinkel_B(1, 1, 0, 1, 0, 0, 0), 12);
	}

	[Fact]
	public void ComparisonWithinATolerance()
	{
		// Gleich's tolerance lies between 5e-7 and 2e-6, Gleich_4NK's between 5e-5 and 2e-4, and
		// Gleich_2NK's between 0.005 and 0.02.
		Assert.True(Module1.Gleich(1, 1 + 5e-7));
		Assert.False(Module1.Gleich(1, 1 + 2e-6));
		Assert.True(Module1.Gleich_4NK(1, 1.00005));
		Assert.False(Module1.Gleich_4NK(1, 1.0002));
		Assert.True(Module1.Gleich_2NK(1, 1.005));
		Assert.False(Module1.Gleich_2NK(1, 1.02));
		Assert.True(Module1.Gleich_0(-5e-7));
		Assert.False(Module1.Gleich_0(2e-6));
	}

	[Theory]
	[InlineData("-12", 1, 1)]
	[InlineData(" +7 ", 1, 1)]
	[InlineData("1.5", 0, 1)]
	[InlineData("1.2.3", 0, 0)]
	[InlineData("+-1", 0, 0)]
	[InlineData("12a", 0, 0)]
	[InlineData("", 0, 0)]
	public void NumberChecks(string text, int isInteger, int isNkZahl)
	{
		// IsInteger takes a sign and blanks around the digits. IsNkZahl also takes one decimal
		// point. A second point, two signs, a letter or an empty string fail both.
		fixed (byte* chars = Native.Ansi(text))
		{
			Assert.Equal(isInteger, Module1.IsInteger((sbyte*)chars));
			Assert.Equal(isNkZahl, Module1.IsNkZahl((sbyte*)chars));
		}
	}

	[Fact]
	public void NamesAreMadeSafe()
	{
		fixed (byte* chars = Native.Ansi("a b c"))
		{
			Module1.Blanks2Underscore((sbyte*)chars);
			Assert.Equal("a_b_c", Native.Text((sbyte*)chars));
			Module1.ReplaceAllCharInString((sbyte*)chars, (sbyte)'_', (sbyte)'-');
			Assert.Equal("a-b-c", Native.Text((sbyte*)chars));
		}
		fixed (byte* chars = Native.Ansi("Maß ä/Ö.ü"))
		{
			Module1.PrepStrNoSpChar((sbyte*)chars);
			// ß becomes one s, so the text keeps its length. Umlauts lose their dots, and the
			// blank, slash and dot become underscores.
			Assert.Equal("Mas_a_O_u", Native.Text((sbyte*)chars));
		}
		fixed (byte* chars = Native.Ansi("Maß ä/Ö.ü"))
		{
			Module1.PrepStrNoUmlaute((sbyte*)chars);
			// PrepStrNoUmlaute does the same but keeps the blank.
			Assert.Equal("Mas a_O_u", Native.Text((sbyte*)chars));
		}
	}
}
