/*
 * Lists five framework version values, numbered zero to four in declaration order.
 */
namespace Lanviro.Utils
{
  public enum FrameworkVersion
  {
    Fx10,
    Fx11,
    Fx20,
    Fx30,
    Fx35
  }
}
