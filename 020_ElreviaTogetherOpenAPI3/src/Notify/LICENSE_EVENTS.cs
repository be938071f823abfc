/*
 * LicenseExpired is 0, the enum default; LICENSE_AQUIRED aliases LicenseValid.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum LICENSE_EVENTS{
  LicenseExpired = 0,
  LicenseValid = 1,
  LICENSE_AQUIRED = LicenseValid,
 }
}
