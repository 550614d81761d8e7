using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FendeVel.Unity.Common.Miscellaneous
{
    /// <summary>
    /// Tells which elements are active: the focused element and its ancestors up to its window.
    /// </summary>
    public class ActivationManager
    {
        private static readonly ActivationManager instance = new ActivationManager();

        public static ActivationManager Instance
        {
            get { return instance; }
        }

        public IEnumerable<DependencyObject> ActiveElements
        {
            get
            {
                DependencyObject element = Keyboard.FocusedElement as DependencyObject;
                while (element != null)
                {
                    yield return element;
                    if (element is Window)
                    {
                        yield break;
                    }
                    DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
                    element = parent ?? LogicalTreeHelper.GetParent(element);
                }
            }
        }
    }

    /// <summary>
    /// A view that has selected items; the views of plug-ins implement it.
    /// </summary>
    public interface ISelectionProvider
    {
        IEnumerable SelectedItems { get; }
    }
}
