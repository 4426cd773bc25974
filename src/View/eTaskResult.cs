/*
 * Task outcomes; Pending, the first member, is the enum's default value.
 */
namespace ServiceConfig.View
{
    public enum eTaskResult
    {
        Pending,
        Success,
        Failed,
        Warnings
    }
}
