/*
 * Opens AdsComboBox and AdsSpinEdit components in a render tree, with their generic arguments
 * inferred by the C# compiler from the values passed. Each parameter is set by its name under the
 * sequence number the caller gives, and then the component is closed. Variants 10 and 11 forward
 * unchanged to 9, and 13 forwards to 12, so each call site has its own method name while one body
 * does the work. The parameter names are strings, so they have to match the components' parameter
 * names exactly.
 */
#pragma warning disable ASP0006 // the sequence numbers are handed in by the callers, as in generated code
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.BlazorComponents;

namespace __Blazor.MyApp.Representants.StdFormPlugin.Components.RepresentantForm;

/// <summary>
/// Opens the generic editors of RepresentantForm.ConditionsAndBankGroups.razor.cs with their type
/// arguments inferred from the values passed.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// TData comes from the Data sequence and TValue from Value, ValueChanged and ValueExpression,
    /// which must all agree; for example, a List&lt;PaisMinimalRes&gt; with a PaisMinimalRes value
    /// opens AdsComboBox&lt;PaisMinimalRes, PaisMinimalRes&gt;.
    /// </summary>
    public static void CreateAdsComboBox_9<TData, TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, IEnumerable<TData> __arg1, int __seq2, string __arg2, int __seq3, EventCallback<bool> __arg3, int __seq4, bool __arg4, int __seq5, TValue __arg5, int __seq6, EventCallback<TValue> __arg6, int __seq7, Expression<Func<TValue>> __arg7, int __seq8, RenderFragment __arg8)
    {
        // Blazor diffs render trees by sequence number, so each number has to stay the same for
        // the same parameter from one render to the next.
        __builder.OpenComponent<AdsComboBox<TData, TValue>>(seq);
        __builder.AddComponentParameter(__seq0, "name", __arg0);
        __builder.AddComponentParameter(__seq1, "Data", __arg1);
        __builder.AddComponentParameter(__seq2, "DisplayFormat", __arg2);
        __builder.AddComponentParameter(__seq3, "DropDownVisibleChanged", __arg3);
        __builder.AddComponentParameter(__seq4, "ReadOnly", __arg4);
        __builder.AddComponentParameter(__seq5, "Value", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueChanged", __arg6);
        __builder.AddComponentParameter(__seq7, "ValueExpression", __arg7);
        __builder.AddComponentParameter(__seq8, "Columns", __arg8);
        // Every OpenComponent needs this matching CloseComponent, or the frames that follow land
        // inside the component.
        __builder.CloseComponent();
    }

    public static void CreateAdsComboBox_10<TData, TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, IEnumerable<TData> __arg1, int __seq2, string __arg2, int __seq3, EventCallback<bool> __arg3, int __seq4, bool __arg4, int __seq5, TValue __arg5, int __seq6, EventCallback<TValue> __arg6, int __seq7, Expression<Func<TValue>> __arg7, int __seq8, RenderFragment __arg8)
        => CreateAdsComboBox_9(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4, __seq5, __arg5, __seq6, __arg6, __seq7, __arg7, __seq8, __arg8);

    public static void CreateAdsComboBox_11<TData, TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, IEnumerable<TData> __arg1, int __seq2, string __arg2, int __seq3, EventCallback<bool> __arg3, int __seq4, bool __arg4, int __seq5, TValue __arg5, int __seq6, EventCallback<TValue> __arg6, int __seq7, Expression<Func<TValue>> __arg7, int __seq8, RenderFragment __arg8)
        => CreateAdsComboBox_9(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4, __seq5, __arg5, __seq6, __arg6, __seq7, __arg7, __seq8, __arg8);

    /// <summary>
    /// T is inferred from MaxValue, Value, ValueChanged and ValueExpression together; a decimal
    /// MaxValue with a decimal Value opens AdsSpinEdit&lt;decimal&gt;.
    /// </summary>
    public static void CreateAdsSpinEdit_12<T>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, string __arg1, int __seq2, T __arg2, int __seq3, bool __arg3, int __seq4, T __arg4, int __seq5, EventCallback<T> __arg5, int __seq6, Expression<Func<T>> __arg6)
    {
        __builder.OpenComponent<AdsSpinEdit<T>>(seq);
        __builder.AddComponentParameter(__seq0, "name", __arg0);
        __builder.AddComponentParameter(__seq1, "DisplayFormat", __arg1);
        __builder.AddComponentParameter(__seq2, "MaxValue", __arg2);
        __builder.AddComponentParameter(__seq3, "ReadOnly", __arg3);
        __builder.AddComponentParameter(__seq4, "Value", __arg4);
        __builder.AddComponentParameter(__seq5, "ValueChanged", __arg5);
        __builder.AddComponentParameter(__seq6, "ValueExpression", __arg6);
        __builder.CloseComponent();
    }

    public static void CreateAdsSpinEdit_13<T>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, string __arg1, int __seq2, T __arg2, int __seq3, bool __arg3, int __seq4, T __arg4, int __seq5, EventCallback<T> __arg5, int __seq6, Expression<Func<T>> __arg6)
        => CreateAdsSpinEdit_12(__builder, seq, __seq0, __arg0, __seq1, __arg1, __seq2, __arg2, __seq3, __arg3, __seq4, __arg4, __seq5, __arg5, __seq6, __arg6);
}
