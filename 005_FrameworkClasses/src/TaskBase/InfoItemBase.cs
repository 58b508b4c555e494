/*
 * Holds an item's display text, color and enabled flag; ValueAsString returns outText when set and
 * otherwise falls back to the overridable ValueAsStringInt.
 */
namespace FrameworkClasses.TaskBase
{
    public class InfoItemBase
    {

        public string outText = string.Empty;

        public System.Windows.Media.Color Color = System.Windows.Media.Colors.Black;

        public bool Enable = true;

        string name;
        public virtual string Name
        {

            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string ValueAsString
        {
            get
            {
                // Whitespace-only text counts as unset, so "  " falls through to ValueAsStringInt.
                if (!string.IsNullOrWhiteSpace(outText))
                {
                    return outText;

                }
                else
                {
                    return this.ValueAsStringInt;
                }

            }
        }

        public virtual string ValueAsStringInt
        {
            get
            {
                // Placeholder used when a derived class does not override this.
                return "---";
            }
        }

        public virtual void Clear()
        {
            // Only Color is reset; outText, Enable and Name keep their values.
            this.Color = System.Windows.Media.Colors.Black;


        }

    }
}
