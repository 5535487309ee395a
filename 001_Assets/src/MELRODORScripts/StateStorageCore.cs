namespace StateStorageCore
{
    public static class StateStorage
    {
    }
}
