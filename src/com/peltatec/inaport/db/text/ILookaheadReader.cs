/*
 * Declares a character reader that can read, mark, consume and move back to an earlier position.
 */
namespace com.peltatec.inaport.db.text
{
    public interface ILookaheadReader
    {
        void reset();
        void close();
        char read();
        void mark(char ch);
        void consume(int consumeChar);
        void backTo(int posn);
    }
}
