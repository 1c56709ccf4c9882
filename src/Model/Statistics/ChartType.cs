/*
 * Chart kinds, each with a System.ComponentModel Description attribute that holds its display
 * text.
 */
using System;
using System.ComponentModel;
namespace CALRIBEX.TELRARA.Model.Statistics
{
    /// <summary>
    /// Values are implicit and run from Bar at 0 to Candlestick at 23, so inserting or reordering a
    /// member changes the number of every member after it.
    /// </summary>
    public enum ChartType
    {        
        [Description("Bar Chart")]
        Bar,
        [Description("Doughnut Chart")]
        Doughnut,
        [Description("Step Line Chart")]
        StepLine,
        [Description("Step Area Chart")]
        StepArea,
        [Description("Spline Area Chart")]
        SplineArea,
        [Description("Pie Chart")]
        Pie,
        [Description("Bubble Chart")]
        Bubble,
        [Description("Scatter Chart")]
        Scatter,
        [Description("Stacked Column Chart")]
        StackedColumn,
        /// <summary>
        /// Each member with a 100 suffix is the percentage-stacked variant of the member just
        /// before it, as its description text shows.
        /// </summary>
        [Description("100% Stakced Column Chart")]
        StackedColumn100,
        [Description("Stacked Area Chart")]
        StackedArea,
        [Description("100% Stacked Area Chart")]
        StackedArea100,
        [Description("Stacked Bar Chart")]
        StackedBar,
        [Description("100% Stacked Bar Chart")]
        StackedBar100,
        [Description("Line Chart")]
        Line,
        [Description("Spline Chart")]
        Spline,
        [Description("Area Chart")]
        Area,
        [Description("Column Chart")]
        Column,
        [Description("Range Column Chart")]
        RangeColumn,
        [Description("Range Bar Chart")]
        RangeBar,
        [Description("Range Area Chart")]
        RangeArea,
        [Description("Range Spline Area Chart")]
        RangeSplineArea,
        [Description("HiLoOpenClose (OHLC) Chart")]
        Ohlc,
        [Description("Candlestick Chart")]
        Candlestick
    }
}
