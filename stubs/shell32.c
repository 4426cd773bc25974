/*
 * Stand-in for Windows' shell32.dll, of which PS4TrophyWriter.CreateTrophyAssociations calls
 * SHChangeNotify to tell the Windows shell that file associations changed. There is no such
 * shell here, so the notification goes nowhere. Built into libshell32.so by ServiceConfig.csproj;
 * src/App.config maps shell32.dll to it.
 */
void SHChangeNotify(unsigned int eventId, unsigned int flags, void *item1, void *item2)
{
	(void)eventId;
	(void)flags;
	(void)item1;
	(void)item2;
}
