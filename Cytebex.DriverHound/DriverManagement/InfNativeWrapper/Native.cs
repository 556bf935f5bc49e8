using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cytebex.DriverHound.DriverManagement.InfNativeWrapper
{
  /// <summary>
  /// P/Invoke declarations for the SetupAPI functions that read INF files.
  /// </summary>
  public static class Native
  {
    public const int INF_STYLE_OLDNT = 1;
    public const int INF_STYLE_WIN4 = 2;

    /// <summary>
    /// Opaque cursor that SetupAPI fills in; the fields must keep this order and these types so the
    /// native layout matches.
    /// </summary>
    public struct INFCONTEXT
    {
      IntPtr Inf;
      IntPtr CurrentInf;
      uint Section;
      uint Line;
    }

    // tworzy uchwyt do otwarcia pliku INF.

    // FileName      pe≥na úcieøka dostÍpu do pliku INF
    // InfClass      specyfikuje rodzaj pliku INF. Przyjmuje jeden z trzech parametrÛw:
    //   - SetupClassNameMouse \"MOUSE
    //   - SetupClassNameDisk \"DISKDRIVE
    //   - SetupClassNameSystem \"SYSTEM
    // InfStyle      specyfikuje rodzaj pliku INF. Przyjmuje jeden z trzech parametrÛw:
    //   -  INF_STYLE_NEWNT        pomaga zidentyfikowaÊ wszystkie sekcje NT-specyficzne
    //   -  INF_STYLE_WIN4         definiuje rodzaj sekcji w postaci skÛcenia NT lub Windows
    //   -  INF_STYLE_OLDNT        w przypadku kiedy system jest NT-zwyczajny a plik INF jest plikiem
    //                             Windows 95 INF.
    // ErrorLine     Parametr wyjúciowy. Wskazuje liniÍ z b≥ÍdÈ w pliku INF jeúli dzia≥anie funkcji nie powiod≥o sie.
    [DllImport("setupapi.dll", EntryPoint = "SetupOpenInfFileW", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern IntPtr SetupOpenInfFile([MarshalAs(UnmanagedType.LPTStr)] string FileName, [MarshalAs(UnmanagedType.LPTStr)] string InfClass, int InfStyle, out UInt32 ErrorLine);

    /// <summary>
    /// Every handle returned by SetupOpenInfFile must be passed here once it is no longer needed.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern void SetupCloseInfFile(IntPtr InfHandle); //returns nothing 

    // Funkcja struktury wykonujπcej zestaw instruckji instalacyjnych okreúlonych w parametrze SectionName
    // Owner          uchwyt otrzymany z funkcji HWND
    // SectionName    nazwa struktury wykonujπcej zestaw instruckji instalacyjnych (sekcja INF pliku)
    // RelativeKeyRoot   identyfikator rodzica klucza rejestru
    // SourcePath        ücieøka róÛd
    // Flags            flaga tylko dla systemu NT-zwyczajnego
    // CopyFlaga        powinno byÊ ustalone przez funkcje struktury CopyFilesInCabinet ľ flaga
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupInstallFromInfSection(IntPtr Owner, IntPtr InfHandle, string SectionName, UInt32 Flags,
        IntPtr RelativeKeyRoot, IntPtr SourceRootPath, UInt32 CopyFlags, IntPtr MsgHandler, IntPtr Context,
        IntPtr DeviceInfoSet, IntPtr DeviceInfoData);

    // Pozyskuje wartoúÊ Key z sekcji Section
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetLineText([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context, IntPtr InfHandle, string Section,
      string Key, StringBuilder ReturnBuffer, int ReturnBufferSize, out UInt32 RequiredSize);

    /// <summary>
    /// Returns the number of fields on the line the context points to.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetFieldCount([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context);

    /// <summary>
    /// SetupOpenInfFile returns this value, not zero, when it cannot open the file.
    /// </summary>
    public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);

    /// <summary>
    /// Fields are indexed from 1; index 0 returns the line's key. RequiredSize reports the length
    /// the buffer needs.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetStringField([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context, int fieldIndex,
      StringBuilder ReturnBuffer, int ReturnBufferSize, out UInt32 RequiredSize);

    /// <summary>
    /// Reads a multi-string field as raw bytes; the caller splits the null-separated strings.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetMultiSzField([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context, int fieldIndex,
      byte[] ReturnBuffer, int ReturnBufferSize, out UInt32 RequiredSize);

    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetIntField([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context, int fieldIndex, 
      out int IntegerValue);

    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupGetBinaryField([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context, int fieldIndex,
      byte[] ReturnBuffer, int ReturnBufferSize, out UInt32 RequiredSize);

    /// <summary>
    /// Positions the context on the first line of the section, or on the first line with this key
    /// when a key is given; returns zero when nothing is found.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupFindFirstLine(IntPtr InfHandle, string Section, string Key, [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT context);

    /// <summary>
    /// Moves to the next line in the same section; passing the same context as both in and out is
    /// allowed.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupFindNextLine([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextIn, [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextOut);

    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupFindNextMatchLine([MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextIn, string key, [MarshalAs(UnmanagedType.Struct)] ref INFCONTEXT contextOut);


    /// <summary>
    /// Sections are listed by index from zero; the call fails once the index is past the last
    /// section.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int SetupEnumInfSections(IntPtr infHandle, UInt32 index, StringBuilder ReturnBuffer, int ReturnBufferSize, out UInt32 RequiredSize);

    /// <summary>
    /// Lists the GUIDs of the installed device setup classes; called with a null list it only
    /// reports their number in RequiredSize.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern bool SetupDiBuildClassInfoList(UInt32 Flags, [Out] Guid[] ClassGuidList, UInt32 ClassGuidListSize, out UInt32 RequiredSize);

    /// <summary>
    /// Gives the name of a device setup class; RequiredSize reports the length the buffer needs.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern bool SetupDiClassNameFromGuid(ref Guid ClassGuid, StringBuilder ClassName, UInt32 ClassNameSize, out UInt32 RequiredSize);

#pragma warning disable 0169
#pragma warning disable 0649

    // this first call builds the cache
    [DllImport("setupapi.dll", SetLastError = true)]
    public static extern int pSetupInfCacheBuild(int undocumented);

#pragma warning restore 0649
#pragma warning restore 0169
  }
}
