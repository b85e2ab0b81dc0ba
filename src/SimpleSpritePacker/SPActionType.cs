/*
 * Serializable enum whose values are set explicitly, so Sprite_Add stays 0 and Sprite_Remove stays
 * 1 even if the members are reordered.
 */
namespace SimpleSpritePacker
{
    [System.Serializable]
    public enum SPActionType
    {
        Sprite_Add = 0,
        Sprite_Remove = 1,
    }

}
