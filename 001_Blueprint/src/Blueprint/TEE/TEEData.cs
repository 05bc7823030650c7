/*
 * Declares TEEData, a class whose constructor and both methods are empty.
 */
namespace Blueprint.TEE
{
    public class TEEData
    {
        public TEEData()
        { 
        
        }

        public void AddTableData()
        {
        }

        public void AddMotionData()
        {
            
        }
    }
}
