/*
 * Checks that a CoefficientTable clamps each negative float, vector and color component to zero
 * when built, while positive values and later assignments pass through unchanged.
 */
using ELVIVEX.SuperLevelOptimizer;
using UnityEngine;
using Xunit;

public class CoefficientTableTests
{
	[Fact]
	public void ValuesNeverGoBelowZero ()
	{
		var table = new CoefficientTable (-2f, new Vector4 (-1, 0.5f, -0.1f, 3), new Color (-1, 0.2f, -3, 0.7f));
		Assert.Equal (0f, table.floatValue);
		Assert.Equal ((0f, 0.5f, 0f, 3f), (table.vectorValue.x, table.vectorValue.y, table.vectorValue.z, table.vectorValue.w));
		Assert.Equal ((0f, 0.2f, 0f, 0.7f), (table.colorValue.r, table.colorValue.g, table.colorValue.b, table.colorValue.a));
		table.floatValue = 1.5f;
		Assert.Equal (1.5f, table.floatValue);
	}
}
