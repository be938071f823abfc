/*
 * Supplies integer values for page width and height and for field width and height.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public interface IPrintOptions
    {
        int getPageWidth();

        int getPageHeight();

        int getFieldWidth();

        int getFieldHeight();
    }
}
