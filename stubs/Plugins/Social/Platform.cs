// Stand-in for the share and sign-in SDK: its platforms (LoginMgr asks for platform 1 and expects WEIXIN).
public enum Platform { WEIXIN = 1, WEIXIN_CIRCLE = 2 }
