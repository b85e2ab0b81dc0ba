/*
 * Enumerates four toolbar states, with implicit integer values zero through three in declaration
 * order.
 */
namespace Medvedya.SpriteDeformerTools
{
	public enum MainToolBarInspector
	{
		STANDART,
		EDIT_VERTICS,
		EDIT_BOUNDS,
		EDIT_COLOR
	}
}
