using System;
using System.IO;

namespace lib_00
{
    /// <summary>Where the data lives: catalogos/, procesos/ and xsdRet/ sit under disco.</summary>
    public class Z
    {
        /// <summary>The data root: the folder data beside the programs.</summary>
        public static string disco = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
    }
}
