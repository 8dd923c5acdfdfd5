using System;
using System.Linq;

namespace Effects
{
	/// <summary>
	/// Global helper methods.
	/// </summary>
  internal static class Global
  {
    private static string assemblyShortName;

    /// <summary>
    /// Gets the 'short name' of the current assembly, which is used in URI's.
    /// </summary>
    private static string AssemblyShortName
    {
      get
      {
        // Computed on first use and cached, so the assembly lookup normally runs only once.
        if (assemblyShortName == null)
        {
          System.Reflection.Assembly a = typeof(Global).Assembly;

          // Turns something like "Effects, Version=2.9.6.0" into "Effects"
          assemblyShortName = a.ToString().Split(',')[0];
        }

        return assemblyShortName;
      }
    }

    /// <summary>
    /// Constructs an absolute pack: URI from a partial-relative one.
    /// </summary>
    /// <param name="relativeFile">
    /// A URI that is assumed to be relative to the current assembly. 
    /// This URI is converted into a pack: URI and then returned.
    /// </param>
    public static Uri MakePackUri(string relativeFile)
    {
      string uriString = "pack://application:,,,/" + AssemblyShortName + ";component/" + relativeFile;
      return new Uri(uriString);
    }
  }
}
