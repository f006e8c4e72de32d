namespace Lanviro.Utils
{
  /// <summary>
  /// The index of the value that GetSystemMetrics reads.
  /// </summary>
  public enum SystemMetric
  {
  }
}
