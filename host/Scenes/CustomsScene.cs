public static class CustomsScene { public static void Build() { } }
