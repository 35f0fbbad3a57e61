/*
 * Declares a table cell whose content is refreshed from one data object when shown.
 */
namespace AssemblyCSharp
{
    public abstract class UpdateableTableViewCell : Tacticsoft.TableViewCell
    {
        public abstract void UpdateForObject(object theObject);
    }
}
