// Stand-in for Blazored.FluentValidation's FluentValidationValidator: validates the EditContext's model
// with the IValidator<T> resolved from DI and reports the errors through a ValidationMessageStore.
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation;

public class FluentValidationValidator : ComponentBase
{
    private IValidator _validator;
    private ValidationMessageStore _messages;

    [Parameter] public bool DisableAssemblyScanning { get; set; }
    [CascadingParameter] public EditContext EditContext { get; set; }
    [Inject] public IServiceProvider ServiceProvider { get; set; }

    protected override void OnInitialized()
    {
        _validator = (IValidator)ServiceProvider.GetService(typeof(IValidator<>).MakeGenericType(EditContext.Model.GetType()));
        _messages = new ValidationMessageStore(EditContext);
        EditContext.OnValidationRequested += (_, _) => Validate(null);
        EditContext.OnFieldChanged += (_, e) => Validate(e.FieldIdentifier);
    }

    // Validates the whole model; refreshes every message, or only those of the given field.
    private void Validate(FieldIdentifier? field)
    {
        var model = EditContext.Model;
        var result = _validator.Validate(new ValidationContext<object>(model));
        if (field == null)
            _messages.Clear();
        else
            _messages.Clear(field.Value);
        foreach (var error in result.Errors)
        {
            var id = new FieldIdentifier(model, error.PropertyName);
            if (field == null || field.Value.Equals(id))
                _messages.Add(id, error.ErrorMessage);
        }
        EditContext.NotifyValidationStateChanged();
    }
}
