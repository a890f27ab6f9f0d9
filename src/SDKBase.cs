/// <summary>
/// Base class of platform hooks for init, login, payment, sharing, role reporting and analytics.
/// Every virtual method here does nothing, so a platform subclass overrides only the calls it
/// supports, and callers can invoke any of them on any platform without checks. None of them
/// returns a value, so version, platform or login results are not handed back through these calls.
/// </summary>
public class SDKBase
{

    public virtual void Init() {
    }
    public virtual void LogOut() {
    }

    public virtual void UpdateGame(string url) {
    }

    public virtual void GetVersion() {
    }

    public virtual void SetOpenLog() {
    }

    public virtual void GetPlatform() {

    }

    public virtual void Login() {
    }

    public virtual void SendRoleInfo(string roleInfo) {

    }

    public virtual void Pay(string prepayId, string nonceStr, string sign) {
    }

    public virtual void ZhiFuBaoPay(string orderInfo) {
    }

    public virtual void Share(Plantform plant, string shareInfo) {
    }

    public virtual void OnProfileSignIn(string provider, string userId) {
    }

    public virtual void OnProfileSignOff() {
    }
    public virtual void UmengPay(double money, double diamond) {
    }
    public virtual void UMEventReport(string eventId, string eventData) {
    }
    public virtual void QGRoleInfo(string roleId, string roleLevel, string roleName, string serverName, string vipLevel) {}

    public virtual void QGOrderInfo(string orderSubject, string orderId, string extra_paras, double amount, string callbackUrl, string goodsId) {}

    public virtual void CreteRoleFinish(string roleId) {}
    public virtual void QuitGame() {
    }


}
