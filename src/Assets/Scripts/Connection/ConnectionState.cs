public enum ConnectionState
{
    // default of a new LineConnection (nothing sets Visible)
    Visible,
    Inactive
}
