namespace MessageID
{
    // placement inferred: ParmEnum is only used by SureBuyPanel.cs, which imports MessageID (nothing else from MessageID is used)
    public enum ParmEnum { energy_time }
}
