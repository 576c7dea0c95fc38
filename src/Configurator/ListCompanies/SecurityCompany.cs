namespace ListCompanies
{
    /// <summary>
    /// Security company (PCN owner) known to the control centre.
    /// </summary>
    public class SecurityCompany
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
