namespace StateStorageCore
{
}
