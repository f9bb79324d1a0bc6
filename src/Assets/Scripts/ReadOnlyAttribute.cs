using System;

// Inspector-only marker: the field is shown but not editable.
public class ReadOnlyAttribute : Attribute
{
}
