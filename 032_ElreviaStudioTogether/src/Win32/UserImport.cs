using System;
using System.Runtime.InteropServices;


namespace Elrevia.Studio.Together.Win32
{
  /// <summary>
  /// General interface to the unmanaged code. The avoid the requrement of scattering P/Invokes...
  /// </summary>
  /// <remark>
  /// All the functions are encapsualted to here so unless interop to a smarter type we'll have
  /// regular translation to types
  /// </remark>
  public sealed class UserImport
  {       
    /// <summary>
    /// The callback for EnumWindows
    /// </summary>
    public delegate bool WindowCallbackDelegate(IntPtr hwnd, int lparam);

    /// <summary>
    /// Hide the class constructor - all methods are static
    /// </summary>  
    private UserImport() 
    {
    }

    /// <summary>
    /// Returns the current active window
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr GetActiveWindow();

    /// <summary>
    /// Enables or dsiables a window
    /// </summary>
    [DllImport("user32.dll")]
    public static extern void EnableWindow(IntPtr hwnd, bool isEnabled);

    /// <summary>
    /// Bring to top
    /// </summary>
    [DllImport("user32.dll")]
    public static extern void BringWindowToTop(IntPtr hwnd);

    /// <summary>
    /// Enumerate top level windows
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int EnumWindows(WindowCallbackDelegate callback, int lparam);

    /// <summary>
    /// Returns the parent of the window
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr GetParent(IntPtr hwnd);

    /// <summary>
    /// Checks if the window is enabled
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool IsWindowEnabled(IntPtr hwnd);

    /// <summary>
    /// [Checks if the window is a vliad window]
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool IsWindow(IntPtr hwnd);

    /// <summary>
    /// Checks if the window is visible
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool IsWindowVisible(IntPtr hwnd);
    
    /// <summary>
    /// Get the Focus
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr GetFocus();

    /// <summary>
    /// Set the Focus
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr SetFocus(IntPtr hwnd);

    /// <summary>
    /// Set the parent of a window
    /// </summary>
    [DllImport("user32.dll")]
    public static extern IntPtr SetParent(IntPtr child, IntPtr parent);
  }
}
