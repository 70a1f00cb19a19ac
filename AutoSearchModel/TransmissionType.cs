/*
 * Gearbox kind; Auto is 0, so an unset value reads as Auto.
 */
namespace AutoSearchModel { 
    public enum TransmissionType
    {
        Auto,
        Mechanical
    }
}
