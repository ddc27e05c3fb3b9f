namespace OBDAFEN.Modbus.StringResources
{
    /// <summary>
    /// Stand-in for the library's hidden text table. The texts are not in this repository, so a
    /// lookup gives a placeholder naming its number ("#" and the number).
    /// </summary>
    public static class StringLookup
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }

        /// <summary>
        /// The slave's name for the same lookup.
        /// </summary>
        public static string RiCjmjt9DE(int id)
        {
            return GetString(id);
        }
    }
}
