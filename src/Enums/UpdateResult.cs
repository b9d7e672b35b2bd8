/*
 * Names the three outcomes of an update attempt: updated, nothing needed, or failed.
 */
namespace fenmeTo.Enums
{
    public enum UpdateResult
    {
        Updated,
        NoUpdateNeeded,
        Failed
    }
}
