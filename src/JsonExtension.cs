/*
 * Registers LitJson importers that widen int and uint JSON values into long targets.
 */
using LitJson;

public static class JsonExtension {
    public static void RegisterImporters() {
        JsonMapper.RegisterImporter<int, long>(value => value);
        JsonMapper.RegisterImporter<uint, long>(value => value);
    }
}
