public static class SplitGameScene { public static void Build() { } }
