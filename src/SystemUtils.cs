namespace SystemUtils
{
    /// <summary>
    /// Categories of the information data a MachineData record stores.
    /// </summary>
    public enum enInfoType
    {
        /// <summary>
        /// The computer system; its "Name" entry is the machine name.
        /// </summary>
        computerSystem
    }
}
