namespace DataEye.Unity3D {}
public class DCAccount {} public class DCAgent {} public class DCCoin {} public class DCEvent {} public enum DCGender {} public class DCItem {} public class DCLevels {} public class DCVirtualCurrency {}
