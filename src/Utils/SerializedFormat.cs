/*
 * Names two serialization formats, Binary and Document, with underlying values zero and one.
 */
namespace Lanviro.Utils
{
  public enum SerializedFormat
  {
    Binary,
    Document
  }
}
