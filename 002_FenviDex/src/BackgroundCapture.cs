public static class BackgroundCapture
{
}
