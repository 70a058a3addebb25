namespace PriroNia
{
    /// <summary>The MD5 checksum the IT-software steps compare with the manifest's [Checksum].</summary>
    public static class GetChecksumInfo
    {
        public static string GetChecksum(string filePath)
        {
            return FileSecurity.GetChecksum(filePath);
        }
    }
}
