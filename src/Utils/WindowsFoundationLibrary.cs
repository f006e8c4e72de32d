/*
 * Enumerates four library choices, valued zero to three in the order they are declared.
 */
namespace Lanviro.Utils
{
  public enum WindowsFoundationLibrary
  {
    WCF,
    WPF,
    WF,
    CardSpace
  }
}
