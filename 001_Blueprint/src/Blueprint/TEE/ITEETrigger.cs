/*
 * Interface for objects that take triggers by string id.
 */
namespace Blueprint.TEE
{
    public interface ITEETrigger
    {
        void AddTrigger(string trigger_id);
    }
}
