/*
 * Provides static helpers for subclasses that read locally set values on a GridViewColumn. A value
 * counts only when it was set locally and its runtime type matches the property's type.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Vallario.ServiceTool.Plugin.DMUX3 {
    public abstract class LayoutColumn {
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp) {
            if(null == column)
                throw new ArgumentNullException("column");

            // An unset property reads back as DependencyProperty.UnsetValue, whose type never
            // matches, so it yields false here.
            object value = column.ReadLocalValue(dp);

            return null != value && value.GetType() == dp.PropertyType;
        }

        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp) {
            if(null == column)
                throw new ArgumentNullException("column");
            
            object value = column.ReadLocalValue(dp);

            // A width set locally to 120 yields 120.0; an unset width yields null.
            if (null != value && value.GetType() == dp.PropertyType)
                return (double)value;

            return null;   
        }
    }
}
