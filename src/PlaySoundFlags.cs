// --------------------------------------------------------------
namespace TenXTen
{
    // Constants for PlaySound():
    public enum PlaySoundFlags
    {
        /// <summary>
        /// Flags for the PlaySound import in frmGame, which passes only SND_ALIAS so the string
        /// names a system sound alias.
        /// </summary>
        SND_ALIAS = 0x00010000,
        SND_FILENAME = 0x00020000,
        SND_RESOURCE = 0x00040004,
        SND_SYNC = 0x0000,
        SND_ASYNC = 0x0001,
        SND_NODEFAULT = 0x0002,
        SND_MEMORY = 0x0004,
        SND_LOOP = 0x0008,
        SND_NOSTOP = 0x0010,
        SND_NOWAIT = 0x00002000,
        SND_VALIDFLAGS = 0x0017201F,
        /// <summary>
        /// unchecked is needed because 0xFF000000 exceeds the range of int, the enum's underlying
        /// type.
        /// </summary>
        SND_RESERVED = unchecked((int)0xFF000000),
        SND_TYPE_MASK = 0x170007
    };
    // --------------------------------------------------------------
}
