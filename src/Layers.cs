/*
 * Resolves the Cube layer index once and builds its single-bit raycast mask.
 */
using UnityEngine;

public class Layers {
	public static int Cube = LayerMask.NameToLayer("Cube");

	public class Masks {
		public static int CubeMask = 1 << Layers.Cube;
	}
}
