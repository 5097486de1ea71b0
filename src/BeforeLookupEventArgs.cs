/*
 * Stores the given owner data in the inherited OwnerData property.
 */
namespace CyroTro.WinForms
{
    public class BeforeLookupEventArgs : CyroTro.WinForms.BeforeLookupArgs
    {
        public BeforeLookupEventArgs(object ownerData) 
        {
            OwnerData = ownerData;
        }
    }
}
