/*
 * Base for message types: subclasses must implement Read, while Write does nothing and TypeId
 * returns 1 unless overridden.
 */
namespace ConsoleApplication1
{
    public abstract class Complex
    {
        protected Complex()
        {

        }

        public abstract void Read(ReceiveMsg rm);

        public virtual void Write(Message msg)
        {

        }

        public virtual int TypeId()
        {
            return 1;
        }
    }
}
