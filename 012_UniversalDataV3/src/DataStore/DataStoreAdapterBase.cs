/*
 * Declares a progress callback type whose handlers receive one integer item.
 */
namespace UniversalDataV3.DataStore
{
  public delegate void DelegateEventProgress(int item);
}
