/* Stand-in for the game's iOS native plug-in (Game Center and the app store), bound by
   [DllImport("__Internal")]. Each function logs its call. There is no store here: a purchase is
   never granted, and no product is available. */
#include <stdio.h>

static void say(const char *s) { printf("(native) %s\n", s); fflush(stdout); }

void openGameCenter(void) { say("openGameCenter: the Game Center leaderboard would open"); }
void gameCenterAuthenticateLocalUser(void) { say("gameCenterAuthenticateLocalUser: no player signed in"); }
void reportGameCenterScore(const char *board, int score) { printf("(native) reportGameCenterScore %s %d: not sent\n", board ? board : "", score); fflush(stdout); }
void TestGetString(void) { say("TestGetString"); }
int IsProductAvailable(void) { say("IsProductAvailable: no"); return 0; }
void BuyProduct(const char *id) { printf("(native) BuyProduct %s: unpaid, nothing granted\n", id ? id : ""); fflush(stdout); }
