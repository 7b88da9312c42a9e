/*
 * Gives derived column-layout classes two checks on a GridViewColumn's locally set value of a
 * dependency property: whether one is present and, for a width property, that value as a nullable
 * double.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    public abstract class LayoutColumn
    {
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            object value = column.ReadLocalValue(dp);

            // With no plain local value, ReadLocalValue returns DependencyProperty.UnsetValue or a
            // binding expression, and this exact-type test rejects both.
            if (value != null && value.GetType() == dp.PropertyType)
            {
                return true;
            }
            return false;
        }

        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            object value = column.ReadLocalValue(dp);

            if (value != null && value.GetType() == dp.PropertyType)
            {
                // The unboxing requires dp's property type to be double.
                return (double)value;
            }
            return null;
        }
    }
}
