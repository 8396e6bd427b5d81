/*
 * Stand-in for sdkfrontend.dll, the platform's native SDK that 002_PRITAVIA binds: application
 * lifecycle, async capture, frame filler, input devices, players and sign-in, in-game billing and
 * logging. Written from the binding's DllImports; built by sdkfrontend.targets into the output
 * folder as "sdkfrontend.dll.so", the first file the .NET runtime on Linux looks for when loading
 * [DllImport("sdkfrontend.dll")].
 *
 * All state lives in memory and Release drops it. The platform's own part (its events, players,
 * devices, button names, products, and a payment) is played through the Stub_* exports below;
 * the stand-in starts with none of them. Billing answers unpaid: a purchase finishes with
 * PurchaseError unless Stub_MarkPurchasePaid was called for it. Log lines go to standard error;
 * what the platform records (capture, frame filler, keyboard, high scores, intentional exit,
 * fulfilment, log lines) is appended to a journal that Stub_GetJournal returns.
 */
#include <stdarg.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SDK_VERSION 1
/* Errors, InputDeviceType and Severity values as the binding numbers them. */
#define ERR_SUCCESS 0
#define ERR_PURCHASE_ERROR 5
#define ERR_INTERNAL_ERROR 10
#define DEVICE_UNKNOWN 3

typedef struct { uint32_t Data1; uint16_t Data2; uint16_t Data3; uint8_t Data4[8]; } GUID;
typedef void (*Callback0)(void);
typedef void (*Callback1)(void *);

/* A handler object of any kind: its callbacks by slot, in the order given below. */
typedef struct { void *cb[3]; } Handler;
enum { APP_EXIT = 0, APP_RESUMED = 1, APP_PAUSED = 2, DEVICE_CHANGED = 0,
       PLAYER_CONNECTED = 0, PLAYER_DISCONNECTED = 1, PURCHASE_FINISHED = 0 };

/* Service ids in the order of PRITAVIA_FrontendCSharp.cs; QueryInterface hands out their address. */
static const GUID s_ids[7] = {
    { 0xd04e2a61, 0x5eb3, 0x4f18, { 0xbc, 0x24, 0x73, 0xd4, 0x71, 0xb4, 0xc1, 0xa1 } }, /* application */
    { 0x17fca488, 0xf4cf, 0x4eb7, { 0x80, 0x60, 0x73, 0xaf, 0xee, 0x42, 0x7c, 0xe3 } }, /* async capture */
    { 0x6b3c9186, 0x4a7f, 0x4afa, { 0xb1, 0xb8, 0x25, 0x64, 0x24, 0x98, 0xa6, 0xb7 } }, /* frame filler */
    { 0x5c79fb8c, 0x56fd, 0x4d88, { 0xaa, 0x5b, 0xd1, 0x47, 0x94, 0xbb, 0x5d, 0xe3 } }, /* input */
    { 0xf7bd2619, 0xc1a1, 0x454b, { 0x91, 0xb8, 0x41, 0x72, 0xf8, 0x56, 0x5f, 0xc2 } }, /* players */
    { 0x8b022820, 0x455d, 0x47c5, { 0xb0, 0x4d, 0xf5, 0x42, 0x2f, 0x77, 0x6d, 0xcf } }, /* billing */
    { 0x05dc549d, 0x98ab, 0x4181, { 0x8a, 0xa1, 0x6d, 0xee, 0x12, 0xb5, 0x02, 0x00 } }, /* logging */
};

typedef struct
{
    bool used;
    char nickname[64], uniqueId[64], saveFolder[256];
    int device;
    uint64_t xinputIndex;
    GUID gamepadId;
} Player;

typedef struct
{
    char token[64], description[256], currency[16], formattedPrice[32];
    double price;
    int type;
    bool active, purchased;
} Product;

typedef struct
{
    Product *product;
    Handler *handler;
    bool pending, paid, fulfilled;
    int result;
    char time[32];
} Purchase;

/* Players, products and purchases sit in fixed tables, so the pointers handed out stay valid. */
static struct
{
    bool initialized;
    Handler *appHandler, *inputHandler, *playerHandler;
    Player players[8];
    Product products[16];
    int productCount;
    Purchase purchases[32];
    int purchaseCount;
    struct { int port, type; } devices[8];
    int deviceCount;
    struct { int port, button; char name[32]; } buttons[32];
    int buttonCount;
    char journal[8192];
} s;

static void copy(char *to, size_t size, const char *from)
{
    snprintf(to, size, "%s", from ? from : "");
}

static void note(const char *format, ...)
{
    size_t used = strlen(s.journal);
    va_list args;
    va_start(args, format);
    vsnprintf(s.journal + used, sizeof s.journal - used, format, args);
    va_end(args);
}

static void raise0(Handler *handler, int slot)
{
    if (handler && handler->cb[slot]) ((Callback0)handler->cb[slot])();
}

/* The callback may destroy the handler (a finished purchase does): nothing reads it afterwards. */
static void raise1(Handler *handler, int slot, void *arg)
{
    if (handler && handler->cb[slot]) ((Callback1)handler->cb[slot])(arg);
}

/* ---- init/release ---- */

int Initialize(int version)
{
    if (version != SDK_VERSION) return 0;
    s.initialized = true;
    return 1;
}

const void *QueryInterface(const GUID *id)
{
    if (!s.initialized || !id) return NULL;
    for (int i = 0; i < 7; i++)
        if (memcmp(id, &s_ids[i], sizeof(GUID)) == 0) return &s_ids[i];
    return NULL;
}

/* Handler objects belong to whoever created them; Release only forgets them. */
void Release(void)
{
    memset(&s, 0, sizeof s);
}

/* ---- handler objects ---- */

static void *create_handler(void) { return calloc(1, sizeof(Handler)); }
static void set_callback(void *handler, int slot, void *callback) { ((Handler *)handler)->cb[slot] = callback; }

void *IApplicationEventHandler_Create(void) { return create_handler(); }
void IApplicationEventHandler_Destroy(void *h) { free(h); }
void IApplicationEventHandler_SetOnExitRequestedCallback(void *h, void *cb) { set_callback(h, APP_EXIT, cb); }
void IApplicationEventHandler_SetOnResumedCallback(void *h, void *cb) { set_callback(h, APP_RESUMED, cb); }
void IApplicationEventHandler_SetOnPausedCallback(void *h, void *cb) { set_callback(h, APP_PAUSED, cb); }
void *IInputEventHandler_Create(void) { return create_handler(); }
void IInputEventHandler_Destroy(void *h) { free(h); }
void IInputEventHandler_SetOnDeviceChangedCallback(void *h, void *cb) { set_callback(h, DEVICE_CHANGED, cb); }
void *IPlayerEventHandler_Create(void) { return create_handler(); }
void IPlayerEventHandler_Destroy(void *h) { free(h); }
void IPlayerEventHandler_SetOnPlayerConnectedCallback(void *h, void *cb) { set_callback(h, PLAYER_CONNECTED, cb); }
void IPlayerEventHandler_SetOnPlayerDisconnectedCallback(void *h, void *cb) { set_callback(h, PLAYER_DISCONNECTED, cb); }
void *IPurchaseResultHandler_Create(void) { return create_handler(); }
void IPurchaseResultHandler_Destroy(void *h) { free(h); }
void IPurchaseResultHandler_SetOnPurchaseFinishedCallback(void *h, void *cb) { set_callback(h, PURCHASE_FINISHED, cb); }

/* ---- application, capture, frame filler ---- */

void IApplicationService_SetEventHandler(void *self, void *handler) { s.appHandler = handler; }
void IApplicationService_ReportIntentionalGameExit(void *self) { note("intentional exit\n"); }
void IAsyncCaptureService_Enable(void *self) { note("capture on\n"); }
void IAsyncCaptureService_Disable(void *self) { note("capture off\n"); }
void IFrameFillerService_Enable(void *self) { note("frame filler on\n"); }
void IFrameFillerService_Disable(void *self) { note("frame filler off\n"); }

/* ---- input ---- */

int IInputService_GetDeviceType(void *self, int gamepad)
{
    for (int i = 0; i < s.deviceCount; i++)
        if (s.devices[i].port == gamepad) return s.devices[i].type;
    return DEVICE_UNKNOWN;
}

const char *IInputService_GetButtonName(void *self, int gamepad, int buttonId)
{
    for (int i = 0; i < s.buttonCount; i++)
        if (s.buttons[i].port == gamepad && s.buttons[i].button == buttonId) return s.buttons[i].name;
    return NULL;
}

void IInputService_SetDeviceChangedHandler(void *self, void *handler) { s.inputHandler = handler; }

/* ---- players ---- */

void IPlayerService_SetUserEventHandler(void *self, void *handler) { s.playerHandler = handler; }

int IPlayerService_GetPlayerCount(void *self)
{
    int count = 0;
    for (int i = 0; i < 8; i++) count += s.players[i].used;
    return count;
}

Player *IPlayerService_GetPlayerByIndex(void *self, int index)
{
    for (int i = 0; i < 8; i++)
        if (s.players[i].used && index-- == 0) return &s.players[i];
    return NULL;
}

Player *IPlayerService_GetPlayerByDeviceId(void *self, int gamePadId)
{
    for (int i = 0; i < 8; i++)
        if (s.players[i].used && s.players[i].device == gamePadId) return &s.players[i];
    return NULL;
}

const char *IPlayer_GetNickname(Player *p) { return p->nickname; }
const char *IPlayer_GetSaveFolder(Player *p) { return p->saveFolder; }
const char *IPlayer_GetUniqueId(Player *p) { return p->uniqueId; }
GUID IPlayer_GetDirectInputGamepadId(Player *p) { return p->gamepadId; }
uint64_t IPlayer_GetXInputUserIndex(Player *p) { return p->xinputIndex; }
void IPlayer_ShowOnScreenKeyboard(Player *p) { note("keyboard %s\n", p->uniqueId); }
void IPlayer_ReportHighScore(Player *p, const char *id, double value) { note("high score %s %s %g\n", p->uniqueId, id, value); }

/* ---- billing ---- */

bool IInGameBillingService_IsSupported(void *self) { return true; }
int IInGameBillingService_GetProductCount(void *self) { return s.productCount; }

Product *IInGameBillingService_GetProductByIndex(void *self, int index)
{
    return index >= 0 && index < s.productCount ? &s.products[index] : NULL;
}

Product *IInGameBillingService_GetProductByToken(void *self, const char *token)
{
    for (int i = 0; token && i < s.productCount; i++)
        if (strcmp(s.products[i].token, token) == 0) return &s.products[i];
    return NULL;
}

Purchase *IInGameBillingService_GetFirstUnfulfilledPurchase(void *self)
{
    for (int i = 0; i < s.purchaseCount; i++)
        if (s.purchases[i].paid && !s.purchases[i].pending && !s.purchases[i].fulfilled) return &s.purchases[i];
    return NULL;
}

bool IInGameProduct_IsPurchased(Product *p) { return p->purchased; }
bool IInGameProduct_IsActive(Product *p) { return p->active; }
const char *IInGameProduct_GetToken(Product *p) { return p->token; }
const char *IInGameProduct_GetCurrency(Product *p) { return p->currency; }
const char *IInGameProduct_GetDescription(Product *p) { return p->description; }
const char *IInGameProduct_GetFormattedPrice(Product *p) { return p->formattedPrice; }
int IInGameProduct_GetType(Product *p) { return p->type; }
double IInGameProduct_GetPrice(Product *p) { return p->price; }
/* Products and results stay in their tables until Release: a reference has nothing of its own to free. */
void IInGameProduct_Release(Product *p) { }

/* Starts the purchase; it finishes, through the handler, when the platform plays Stub_FinishPurchases. */
int IInGameProduct_Purchase(Product *p, Handler *handler)
{
    if (s.purchaseCount == 32) return ERR_INTERNAL_ERROR;
    Purchase *purchase = &s.purchases[s.purchaseCount++];
    purchase->product = p;
    purchase->handler = handler;
    purchase->pending = true;
    purchase->result = ERR_PURCHASE_ERROR;
    return ERR_SUCCESS;
}

const char *IPurchaseResult_GetProductToken(Purchase *r) { return r->product->token; }
int IPurchaseResult_GetResult(Purchase *r) { return r->result; }
const char *IPurchaseResult_GetPurchaseTime(Purchase *r) { return r->paid ? r->time : NULL; }
void IPurchaseResult_Release(Purchase *r) { }

void IPurchaseResult_ReportFulfillmentSuccess(Purchase *r)
{
    r->fulfilled = true;
    note("fulfilled %s\n", r->product->token);
}

/* A failed fulfilment leaves the purchase unfulfilled, to be offered again. */
void IPurchaseResult_ReportFulfillmentFailure(Purchase *r, const char *reason)
{
    note("fulfilment failed %s: %s\n", r->product->token, reason ? reason : "");
}

/* ---- logging ---- */

void ILoggingService_Report(void *self, int severity, const char *message)
{
    static const char *names[] = { "Message", "Warning", "Error" };
    const char *name = severity >= 0 && severity < 3 ? names[severity] : "?";
    fprintf(stderr, "%s: %s\n", name, message ? message : "");
    note("log %s: %s\n", name, message ? message : "");
}

/* ---- the platform's part, for the example and the tests ---- */

/* event: 0 exit requested, 1 resumed, 2 paused. */
void Stub_RaiseApplicationEvent(int event)
{
    raise0(s.appHandler, event);
}

/* Puts a device of the given type at a port and tells the device-changed handler. */
void Stub_SetDeviceType(int port, int type)
{
    int i = 0;
    while (i < s.deviceCount && s.devices[i].port != port) i++;
    if (i == 8) return;
    if (i == s.deviceCount) s.deviceCount++;
    s.devices[i].port = port;
    s.devices[i].type = type;
    raise0(s.inputHandler, DEVICE_CHANGED);
}

void Stub_SetButtonName(int port, int button, const char *name)
{
    if (s.buttonCount == 32) return;
    s.buttons[s.buttonCount].port = port;
    s.buttons[s.buttonCount].button = button;
    copy(s.buttons[s.buttonCount++].name, 32, name);
}

/* Signs a player in at a gamepad port and tells the player handler. Answers 0 when all seats are taken. */
int Stub_ConnectPlayer(const char *nickname, const char *uniqueId, const char *saveFolder, int device,
                       uint64_t xinputIndex, const GUID *gamepadId)
{
    for (int i = 0; i < 8; i++)
    {
        Player *p = &s.players[i];
        if (p->used) continue;
        p->used = true;
        copy(p->nickname, sizeof p->nickname, nickname);
        copy(p->uniqueId, sizeof p->uniqueId, uniqueId);
        copy(p->saveFolder, sizeof p->saveFolder, saveFolder);
        p->device = device;
        p->xinputIndex = xinputIndex;
        p->gamepadId = *gamepadId;
        raise1(s.playerHandler, PLAYER_CONNECTED, p);
        return 1;
    }
    return 0;
}

/* Tells the player handler, then signs the player out. Answers 0 for an unknown id. */
int Stub_DisconnectPlayer(const char *uniqueId)
{
    for (int i = 0; i < 8; i++)
    {
        Player *p = &s.players[i];
        if (!p->used || strcmp(p->uniqueId, uniqueId) != 0) continue;
        raise1(s.playerHandler, PLAYER_DISCONNECTED, p);
        p->used = false;
        return 1;
    }
    return 0;
}

/* type: 0 durable, 1 consumable. Answers 0 when the table is full. */
int Stub_AddProduct(const char *token, const char *description, const char *currency, double price,
                    const char *formattedPrice, int type, int active)
{
    if (s.productCount == 16) return 0;
    Product *p = &s.products[s.productCount++];
    copy(p->token, sizeof p->token, token);
    copy(p->description, sizeof p->description, description);
    copy(p->currency, sizeof p->currency, currency);
    copy(p->formattedPrice, sizeof p->formattedPrice, formattedPrice);
    p->price = price;
    p->type = type;
    p->active = active != 0;
    return 1;
}

/* The only way a purchase gets paid: marks the first pending purchase of the product. Answers 0 if none. */
int Stub_MarkPurchasePaid(const char *token)
{
    for (int i = 0; i < s.purchaseCount; i++)
    {
        Purchase *purchase = &s.purchases[i];
        if (!purchase->pending || strcmp(purchase->product->token, token) != 0) continue;
        purchase->paid = true;
        return 1;
    }
    return 0;
}

/* Finishes every pending purchase through its handler: Success if paid, else PurchaseError. Answers how many. */
int Stub_FinishPurchases(void)
{
    int count = 0;
    for (int i = 0; i < s.purchaseCount; i++)
    {
        Purchase *purchase = &s.purchases[i];
        if (!purchase->pending) continue;
        purchase->pending = false;
        if (purchase->paid)
        {
            time_t now = time(NULL);
            strftime(purchase->time, sizeof purchase->time, "%Y-%m-%dT%H:%M:%SZ", gmtime(&now));
            purchase->result = ERR_SUCCESS;
            purchase->product->purchased = true;
        }
        Handler *handler = purchase->handler;
        purchase->handler = NULL;
        raise1(handler, PURCHASE_FINISHED, purchase);
        count++;
    }
    return count;
}

const char *Stub_GetJournal(void)
{
    return s.journal;
}
