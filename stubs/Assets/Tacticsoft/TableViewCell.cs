// Stand-in for Tacticsoft.TableViewCell (the outside "TableView" Unity asset), not the real asset:
// a row's component, pooled by its reuse identifier.
using UnityEngine;

namespace Tacticsoft
{
    public class TableViewCell : MonoBehaviour
    {
        private string m_ReuseIdentifier;

        /// <summary>
        /// The pool a TableView keeps this cell in when it is not shown. Settable so a scene can
        /// name it; when unset it is the cell's class name (the asset's default).
        /// </summary>
        public virtual string reuseIdentifier
        {
            get { return string.IsNullOrEmpty(m_ReuseIdentifier) ? GetType().Name : m_ReuseIdentifier; }
            set { m_ReuseIdentifier = value; }
        }
    }
}
