/*
 * Value sets of a ProZ.com job posting. The posting is exchanged as JSON with StringEnumConverter,
 * so a member's name is the text sent to and read from ProZ.com (hence the lower-case names), and
 * the number behind it is what the posting stores. Each set holds the members the program names;
 * the neutral member at zero (NotImportant, None, Any) is the one the posting leaves out of the
 * requirements it sends.
 */
namespace NorneVio.Module.BusinessObjects.Other
{
    public enum JobPostingType
    {
    }

    public enum JobPostingStatus
    {
        pending = 0
    }

    public enum JobPostingUnit
    {
        word = 0
    }

    public enum JobPostingConfidentiality
    {
        Public = 0
    }

    public enum JobPostingContactMethod
    {
    }

    public enum JobPostingContactType
    {
    }

    /// <summary>
    /// How much a requirement (specialization, native language, software, country, account type)
    /// counts for the posting.
    /// </summary>
    public enum JobPostingImportance
    {
        NotImportant = 0,
        required = 1
    }

    public enum JobPostingCredentials
    {
        None = 0
    }

    public enum JobPostingAccountType
    {
        Any = 0,
        freelancers = 1
    }
}
