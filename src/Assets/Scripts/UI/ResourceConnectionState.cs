public enum ResourceConnectionState
{
    NotConnected,
    IndirectlyConnected,
    DirectlyConnected
}
