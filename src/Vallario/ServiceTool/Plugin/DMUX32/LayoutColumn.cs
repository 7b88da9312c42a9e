/*
 * Gives GridViewColumn layout helpers to derived column types. Its two static methods look at a
 * column's local value for a given dependency property. They read it through ReadLocalValue, so
 * values that come only from defaults or styles are treated as absent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin.DMUX32
{
    public abstract class LayoutColumn
    {
        #region Construction

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected LayoutColumn()
        {
        }
        #endregion Construction

        #region Protected methods
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty property)
        {
            // A null column throws. A null property is not checked here.
            if (column == null)
                throw new ArgumentNullException("column");
            object value = column.ReadLocalValue(property);
            // ReadLocalValue returns DependencyProperty.UnsetValue when nothing is set locally,
            // and a binding expression when the property is bound. Neither has the property's
            // exact type, so both give false. Subtypes are also rejected by the exact comparison.
            if (value != null &&
                value.GetType() == property.PropertyType)
            {
                return true;
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty property)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            object value = column.ReadLocalValue(property);
            if (value != null && value.GetType() == property.PropertyType)
            {
                // The unboxing cast assumes the property's type is double. For example, a Width
                // set locally to 120 returns 120, and an unset Width returns null.
                return ((double)value);
            }
            return null;
        }
        #endregion Protected methods
    }
}
