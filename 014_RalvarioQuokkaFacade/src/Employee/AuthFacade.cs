/*
 * Authenticates staff and terminals and issues JWTs for them. Login checks the request, verifies
 * credentials by one of three login types, binds and license-checks the client device, then picks
 * a user name and returns a token with permissions and subscriptions. BindTeminal runs the same
 * device steps for a per-machine service user and issues a seven-day token. Permissions are read
 * by reflection: a permission name or menu FieldName must match a bool property of AccessMenu. The
 * other methods list users by attendance, check a password or permission, or pass gateway and
 * verification-code calls to injected services. All services arrive through Ninject property
 * injection.
 */
using Ralvario.Infrastructure.Common;
using Ralvario.Infrastructure.Common.DDD;
using Ralvario.Infrastructure.Common.Entities;
using Ralvario.Infrastructure.Common.Helper;
using Ralvario.Infrastructure.Common.Utilities;
using Ralvario.Infrastructure.Platform.Helper;
using Ralvario.Quokka.Common;
using Ralvario.Quokka.Common.Config;
using Ralvario.Quokka.Common.Enums;
using Ralvario.Quokka.Crm.Service;
using Ralvario.Quokka.Crm.Service.Application;
using Ralvario.Quokka.Crm.Service.Commands;
using Ralvario.Quokka.Crm.Service.Dommain.Dtos;
using Ralvario.Quokka.DataModel.Auth;
using Ralvario.Quokka.DataSync.Service.Application;
using Ralvario.Quokka.DataSync.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Application;
using Ralvario.Quokka.Online.Service.Application;
using Ralvario.Quokka.Data.Service.Application;
using Ralvario.Quokka.Data.Service.Domain.Entity;
using Ralvario.Quokka.Data.Service.Domain.Service;
using Ralvario.Quokka.Employee.Service.Domain.Entity;
using Ralvario.Quokka.Employee.Service.Domain.Enums;
using Ralvario.Quokka.Facade.Admin;
using Ralvario.Quokka.Facade.Dtos;
using Ralvario.Quokka.Facade.General;
using Ralvario.Quokka.Facade.Request;
using Ralvario.Quokka.Facade.Response;
using Ralvario.Quokka.Hardware;
using Ralvario.Quokka.Order.Service;
using Ralvario.Quokka.Order.Service.Application;
using Ralvario.Quokka.Order.Service.Domain;
using Ralvario.Quokka.Order.Service.Domain.Entity;
using Ralvario.Quokka.Order.Service.Domain.Enums;
using Ralvario.Quokka.Payment.Service.Application;
using Ralvario.Quokka.Payment.Service.Domain;
using Ralvario.Quokka.Payment.Service.Domain.Enums;
using Ralvario.Quokka.Product.Service.Application;
using Ralvario.Quokka.Product.Service.Domain;
using Ralvario.Quokka.Product.Service.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Channels;
using System.Reflection;

namespace Ralvario.Quokka.Facade.Employee
{
    public class AuthFacade
    {
        /// <summary>
        /// When the request's ProductName equals this value, MachineID is not required, and Login
        /// skips the device binding and license checks.
        /// </summary>
        private const string PRODUCT_NAME = "ralvario-oc";

        [Ninject.Inject]
        public IAccessMenuService AccessMenuService { get; set; }
        [Ninject.Inject]
        public IMenuService MenuService { get; set; }
        [Ninject.Inject]
        public IMachineService MachineService { get; set; }
        [Ninject.Inject]
        public LicenseFacade LicenseFacade { get; set; }
        [Ninject.Inject]
        public ITableSetService TableSetService { get; set; }

        [Ninject.Inject]
        public IGatewayService GatewayService { get; set; }
        [Ninject.Inject]
        public IAttendanceService AttendanceService { get; set; }
        [Ninject.Inject]
        public IAuthService AuthService { get; set; }
        /// <summary>
        /// Same interface as OrganizationSettingService below. Login, BindTeminal and
        /// ListSubscription read through this property; LoginProxy and GatewayToken read through
        /// the other.
        /// </summary>
        [Ninject.Inject]
        public IOrganizationSettingService organizationSettingService { get; set; }
        [Ninject.Inject]
        public ISysParameterService SysParameterService { get; set; }
        [Ninject.Inject]
        public IOrganizationSettingService OrganizationSettingService { get; set; }

        /// <summary>
        /// Returns a message for the first missing field, or null when the request passes. Password
        /// and Signature are alternatives: with no password, Signature is required unless
        /// notNeedPassword is set; with a password, UserName is required instead.
        /// </summary>
        private string ValidateParams(LoginReq loginReq, bool notNeedPassword)
        {
            if (string.IsNullOrWhiteSpace(loginReq.Password))
            {
                if (!notNeedPassword && string.IsNullOrWhiteSpace(loginReq.Signature))
                {
                    return QuokkaMessage.GetMessage(QuokkaMessageType.Common_Param_Empty_Msg, "Signature");
                }
            }
            else if (string.IsNullOrWhiteSpace(loginReq.UserName))
            {
                return QuokkaMessage.GetMessage(QuokkaMessageType.Common_Param_Empty_Msg, "UserName");
            }

            // Machine type comes from ProductCode when it is given, otherwise from the numeric
            // MachineType. Unknown stands for a client with no bound device, which needs neither
            // MachineID nor ClientUniqueID.
            MachineTypeEnum machineType = MachineTypeEnum.Unknown;
            if (!string.IsNullOrWhiteSpace(loginReq.ProductCode))
            {
                machineType = MachineProductConvert.ToMachineType(loginReq.ProductCode);
            }
            else
            {
                machineType = (MachineTypeEnum)loginReq.MachineType;
            }

            if (machineType != MachineTypeEnum.Unknown)
            {
                if (loginReq.ProductName != PRODUCT_NAME)
                {
                    if (string.IsNullOrWhiteSpace(loginReq.MachineID))
                    {
                        return QuokkaMessage.GetMessage(QuokkaMessageType.Common_Param_Empty_Msg, "MachineID");
                    }
                }

                if (string.IsNullOrWhiteSpace(loginReq.ClientUniqueID))
                {
                    return QuokkaMessage.GetMessage(QuokkaMessageType.Common_Param_Empty_Msg, "ClientUniqueID");
                }

            }

            return null;
        }

        /// <summary>
        /// Runs the steps in order: parameter check, credential check by LoginType, device binding
        /// and license check, choice of user name, then token. Any failed step returns LoginResult
        /// false with a message; a LoginType other than 0, 1 or 2 throws NotSupportedException.
        /// </summary>
        public LoginResp Login(LoginReq loginReq, string ip)
        {
            LogHelper.Debug("auth login req user:" + loginReq.UserName + " machine:" + loginReq.MachineID + " ip:" + ip);

            // When this system parameter exists and is true, LoginType 0 skips the password
            // comparison and ValidateParams stops demanding a Signature. A missing parameter
            // counts as false.
            SysParameter userLoginParameter = SysParameterService.GetById("CHANGE_USER_LOGIN_NO_NEED_PASSWORD");
            bool userLoginNotNeedPassword = userLoginParameter != null && userLoginParameter.GetBooleanValue();

            // check and validate 
            var message = ValidateParams(loginReq, userLoginNotNeedPassword);
            if (!string.IsNullOrWhiteSpace(message))
            {
                return new LoginResp { LoginResult = false, LoginMsg = message };
            }

            // 1. 验证密码
            bool supervisor = false;
            AccessMenu accessMenu = null;
            // Type 0 checks the staff account's SecureCode. Type 1 compares the password with the
            // organization's EncryptSystemToken for the current branch and merchant. Type 2
            // recomputes a signature from the request's sign keys and compares it with Signature.
            // Only type 0 loads accessMenu and marks the login as supervisor.
            if (loginReq.LoginType == 0)
            {
                supervisor = true;
                accessMenu = AccessMenuService.GetById(loginReq.UserName);
                if (accessMenu == null || !accessMenu.AccountEnabled || (!userLoginNotNeedPassword && accessMenu.SecureCode != loginReq.Password))
                {
                    return new LoginResp { LoginResult = false, LoginMsg = QuokkaMessage.GetMessage(Common.QuokkaMessageType.Invoice_Transfer_VerifyOpName)};
                }
            }
            else if (loginReq.LoginType == 1)
            {
                var orgSetting = organizationSettingService.GetById(RequestContext.BranchId, RequestContext.MerchantId);
                if (orgSetting == null || orgSetting.EncryptSystemToken != loginReq.Password)
                {
                    return new LoginResp { LoginResult = false, LoginMsg = QuokkaMessage.GetMessage(Common.QuokkaMessageType.Invoice_Transfer_VerifyOpName) };
                }
            }
            else if (loginReq.LoginType == 2)
            {
                string tempSignature = TokenGenerator.GetSignature(loginReq.GetSignKeys());
                if (tempSignature != loginReq.Signature)
                {
                    return new LoginResp { LoginResult = false, LoginMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Common_Signature_Validate_Msg) };
                }
            }
            else
            {
                throw new NotSupportedException();
            }

            

            // 2. 验证终端是否激活
            MachineTypeEnum machineType = (MachineTypeEnum)loginReq.MachineType;
            // Unlike ValidateParams, this uses ProductCode to override MachineType only when
            // ProductName differs from PRODUCT_NAME. Requests with PRODUCT_NAME keep the numeric
            // MachineType.
            if (!string.IsNullOrWhiteSpace(loginReq.ProductCode) && loginReq.ProductName != PRODUCT_NAME)
            {
                machineType = MachineProductConvert.ToMachineType(loginReq.ProductCode);
            }
            if (machineType != MachineTypeEnum.Unknown)
            {
                if (loginReq.ProductName != PRODUCT_NAME)
                {
                    // The device is first bound to the MachineID and then counted against the
                    // organization license. Each failure returns its own message.
                    BooleanResult countResult = MachineService.BindAndValidateClientUniqueID(loginReq.MachineID, loginReq.ClientUniqueID, ip, machineType);
                    if (!countResult.Result)
                    {
                        return new LoginResp { LoginResult = false, LoginMsg = countResult.Message };
                    }

                    countResult = LicenseFacade.ValidateClientUniqueID(loginReq.ClientUniqueID, machineType);
                    if (!countResult.Result)
                    {
                        return new LoginResp { LoginResult = false, LoginMsg = countResult.Message };
                    }
                }
            }


            // 3. 验证用户名是否合法
            string username = "";
            // For login types 1 and 2, the user name is a fixed one derived from ProductCode when
            // there is one, and its AccessMenu row is created on first use. Otherwise the
            // request's UserName is used.
            if (!supervisor)
            {
                //获取产品名称
                username = MachineProductConvert.GetFixedUserName(loginReq.ProductCode);
               
                if (!string.IsNullOrWhiteSpace(username))
                {
                    //判断固定用户是否存在，如果不存在则生成
                    AccessMenu fixedAccessMenu = AccessMenuService.GetById(username);
                    if (fixedAccessMenu == null)
                    {
                        // The new fixed user is enabled and gets a random upper-case GUID as
                        // StaffCode. No SecureCode is set on it.
                        AccessMenu insertAccessMenu = new AccessMenu()
                        {
                            Birthday = DateUtils.LocalTime.Date,
                            FirstName = "",
                            StaffName = username,
                            LastName = "",
                            StaffCode = Guid.NewGuid().ToString("D").ToUpper(),
                            AccountEnabled = true,
                            LastUpdatedTime = DateUtils.LocalTime
                        };
                        AccessMenuService.Add(insertAccessMenu);
                    }
                }
                else
                {
                    username = loginReq.UserName;
                }
            }
            else
            {
                username = loginReq.UserName;
            }

            // Reached, for example, by LoginType 2 with neither a fixed user name nor a UserName,
            // because ValidateParams demands UserName only when a password is given.
            if (string.IsNullOrWhiteSpace(username))
            {
                return new LoginResp { LoginResult = false, LoginMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Common_Param_Empty_Msg,"UserName") };
            }


            // 4. 生成键
            string key = ConstantManager.GetTokenKey();

            // 5. 设置过期时间
            long expireTime = DateTimeOffset.UtcNow.AddDays(1).UtcTicks;
            // Expiry is stored in UTC ticks: one day for device logins, two hours when the machine
            // type is Unknown. For example, an Unknown login at 10:00 UTC expires at 12:00 UTC.
            if (machineType == MachineTypeEnum.Unknown)
            {
                expireTime = DateTimeOffset.UtcNow.AddHours(2).UtcTicks;
            }


            // 6. 生成TOKEN
            string token = JwtHelper.CreateUserJWT(username, expireTime, key);

            // 7. 响应
            LoginResp loginResp = new LoginResp { LoginResult = true, LoginMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Common_Operation_Success_Msg), Token = token, ExpireUtcTime = expireTime, UserName = username };
            // Permissions are returned only for device logins and come from accessMenu, which is
            // null unless LoginType is 0. For types 1 and 2 the exception this causes is caught
            // inside ListUserPermissions, which returns an empty list.
            if (machineType != MachineTypeEnum.Unknown)
            {
                loginResp.Permissions = ListUserPermissions(accessMenu);
            }
            // Discount limits are copied only when a staff account was loaded, which happens only
            // for LoginType 0.
            if (accessMenu != null)
            {
                loginResp.MaxCashDiscount = accessMenu.MaxCashDiscount;
                loginResp.MaxPercentageDiscount = accessMenu.MaxPercentageDiscount;
            }
            // Subscriptions, like permissions, are returned only when the machine type is known.
            if (machineType != MachineTypeEnum.Unknown)
            {
                loginResp.Subscriptions = ListSubscription();
            }

            return loginResp;
        }

        /// <summary>
        /// 绑定终端
        /// </summary>
        /// <param name="bindTeminalReq"></param>
        /// <returns></returns>
        public BindTerminalResp BindTeminal(BindTerminalReq bindTeminalReq)
        {
           
            // 1. 检查机器是否存在 
            Machine machine = MachineService.GetById(bindTeminalReq.MachineID);
            // The MachineID must already exist as a Machine record; binding does not create one.
            if (machine == null)
            {
                var bindTerminalResp = new BindTerminalResp();
                bindTerminalResp.BindResult = false;
                bindTerminalResp.BindMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Machine_Not_Exists, bindTeminalReq.MachineID);
                return bindTerminalResp;
            }

            // 2. 生成一个用户
            string username = "S-" + bindTeminalReq.MachineID;
            if (AccessMenuService.GetById(username) == null)
            {
                AccessMenuService.Add(new AccessMenu()
                {
                    Birthday = DateUtils.LocalTime.Date,
                    StaffName = username,
                    AccountEnabled = true,
                    LastUpdatedTime = System.DateTime.Now,
                    StaffCode = Guid.NewGuid().ToString("D").ToUpper(),
                    FirstName = username,
                    LastName = username
                });
            }

            // Here ProductCode always overrides MachineType when it is present, with no exception
            // for PRODUCT_NAME.
            MachineTypeEnum machineType = bindTeminalReq.MachineType;
            if (!string.IsNullOrWhiteSpace(bindTeminalReq.ProductCode))
            {
                machineType = MachineProductConvert.ToMachineType(bindTeminalReq.ProductCode);
            }

            //验证机器硬件
            BooleanResult result = MachineService.BindAndValidateClientUniqueID(bindTeminalReq.MachineID, bindTeminalReq.ClientUniqueID, machine.IpAddress,machineType);
            if (!result.Result)
            {
                return new BindTerminalResp { BindResult = false, BindMsg = result.Message };
            }
            //验证机器绑定数量是否大于激活数量
            result = LicenseFacade.ValidateClientUniqueID(bindTeminalReq.ClientUniqueID, machineType);
            if (!result.Result)
            {
                return new BindTerminalResp { BindResult = false, BindMsg = result.Message };
            }

            // 3. 生成KEY
            string key = ConstantManager.GetTokenKey();

            // 4. 设置过期时间 
            long expireTime = DateTimeOffset.UtcNow.AddDays(7).UtcTicks;

            // 5. 生成TOKEN
            string token = JwtHelper.CreateUserJWT(username, expireTime, key);

            // 6. 会员是否开启
            OrganizationLicense license = organizationSettingService.GetLocalLicenseSetting();

            // Loyalty is reported as enabled when the local license has at least one "crm" seat.
            bool loyaltyEnable = false;
            if (license.GetLicenseCount("crm") > 0)
            {
                loyaltyEnable = true;
            }

            // 7. 返回结果
            return new BindTerminalResp { BindResult = true, BindMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Common_Operation_Success_Msg), Token = token, UserName = username, LoyaltyEnable = loyaltyEnable };

        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="userPassReq"></param>
        /// <returns></returns>
        public BooleanResult ValidUser(Request.UserPassReq userPassReq)
        {
            var accessMenu = AccessMenuService.GetById(userPassReq.UserName.ToString());
            // Passes only for an enabled account whose SecureCode equals the password. A wrong
            // user, a disabled account and a wrong password all return the same message.
            if (accessMenu != null && accessMenu.AccountEnabled && accessMenu.SecureCode == userPassReq.Password)
            {

                // With no Permission requested, the password check alone decides. Supervisors pass
                // any permission; other users need the matching AccessMenu flag.
                if (!string.IsNullOrEmpty(userPassReq.Permission))
                {
                    if (accessMenu.Supervisor)
                    {
                        return Ralvario.Infrastructure.Common.Entities.BooleanResult.Value(true);
                    }
                    return ValidatePermission(accessMenu, userPassReq.Permission);
                }
                else
                {
                    return Ralvario.Infrastructure.Common.Entities.BooleanResult.Value(true);
                }
            }
            return Ralvario.Infrastructure.Common.Entities.BooleanResult.Value(false, Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.Invoice_Transfer_VerifyOpName));
        }

        /// <summary>
        /// Looks for the AccessMenu property whose name equals permission exactly, case included,
        /// and passes if its value is true. The property must be a bool, or the cast throws. An
        /// unknown name or a false value returns the rights message.
        /// </summary>
        private BooleanResult ValidatePermission(AccessMenu accessMenu, string permission)
        {
            Type currrentType = accessMenu.GetType();
            PropertyInfo[] propertyInfos = currrentType.GetProperties();
            foreach (var item in propertyInfos)
            {
                if (permission == item.Name)
                {
                    bool value = (bool)item.GetValue(accessMenu);
                    if (value)
                    {
                        return Ralvario.Infrastructure.Common.Entities.BooleanResult.Value(true);
                    }
                }
            }
            return Ralvario.Infrastructure.Common.Entities.BooleanResult.Value(false, Common.Config.QuokkaMessage.GetMessage(Common.QuokkaMessageType.Login_User_Rights_Msg));
        }


        /// <summary>
        /// Keeps each menu FieldName whose matching AccessMenu bool property is true, in menu
        /// order. Any exception, whether from a null accessMenu or a non-bool property, is
        /// swallowed, and the permissions collected up to that point are returned.
        /// </summary>
        private IList<PermissionResp> ListUserPermissions(AccessMenu accessMenu)
        {
            var result = new List<PermissionResp>();
            try
            {
                var model = MenuService.ListAll();
                var currentType = accessMenu.GetType();
                foreach (var item in model)
                {
                    PropertyInfo[] propertyInfos = currentType.GetProperties();
                    foreach (var propertyInfo in propertyInfos)
                    {
                        if (item.FieldName == propertyInfo.Name)
                        {
                            bool value = (bool)propertyInfo.GetValue(accessMenu);
                            if (value)
                            {
                                var permission = new PermissionResp
                                {
                                    Permission = item.FieldName
                                };
                                result.Add(permission);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Lists enabled staff, excluding "S-" terminal accounts, each with its current attendance
        /// state. The state is Unknown when no attendance record is found.
        /// </summary>
        public IEnumerable<UserNameResponse> ListUserNames()
        {
            var accessMenus = AccessMenuService.ListAll().Where(x => x.AccountEnabled && !x.StaffName.StartsWith("S-"));
            var result = new List<UserNameResponse>();

            foreach (var item in accessMenus)
            {
                var userNameResponse = new UserNameResponse();
                userNameResponse.UserName = item.StaffName;
                userNameResponse.StaffCode = item.StaffCode;
                //登陆时查找当前的考勤信息
                Attendance attendance = AttendanceService.GetUserNowAttendance(item.StaffCode);

                if (attendance == null)
                {
                    userNameResponse.AttendanceDetailType = AttendanceDetailTypeEnum.Unknown;
                }
                else
                {
                    userNameResponse.AttendanceDetailType = attendance.GetAttendanceDetailType();
                }

                result.Add(userNameResponse);
            }

            // Users with a known attendance state come first, sorted by the enum's numeric order,
            // followed by Unknown users in their original order. Both are lazy queries over the
            // filled list.
            var unknowns = result.Where(x => x.AttendanceDetailType == AttendanceDetailTypeEnum.Unknown);

            var others = result.Where(x => x.AttendanceDetailType != AttendanceDetailTypeEnum.Unknown);

            if (others != null)
            {
                others = others.OrderBy(x => x.AttendanceDetailType);

                if (unknowns != null)
                {
                    others = others.Concat(unknowns);
                }
            }

            return others;
        }

        /// <summary>
        /// Builds the subscription list from the local license. "reservation" and "crm" each need a
        /// positive license count. "online-order" is added once if either the online-order or the
        /// qrcode-order license has a positive count. "ralvario-pos" is added whenever its license
        /// exists, whatever its count.
        /// </summary>
        private IList<SubscriptionProductResp> ListSubscription()
        {
            IList<SubscriptionProductResp> subscription = new List<SubscriptionProductResp>();
            OrganizationLicense organizationLicense = organizationSettingService.GetLocalLicenseSetting();
          
            //reservation
            ProductLicense productReservationLicense = organizationLicense.GetProductLicense("reservation");
            if (productReservationLicense != null && productReservationLicense.LicenseCount > 0)
            {
                subscription.Add(new SubscriptionProductResp { ProductCode = "reservation", PriceProductType = productReservationLicense.PriceProductType });
            }

            //online-order
            ProductLicense productONLIfNEOrderLicense = organizationLicense.GetProductLicense("online-order");
            ProductLicense productQRCodeOrderLicense = organizationLicense.GetProductLicense("qrcode-order");
            if ((productONLIfNEOrderLicense != null && productONLIfNEOrderLicense.LicenseCount > 0)
                || (productQRCodeOrderLicense != null && productQRCodeOrderLicense.LicenseCount > 0))
            {
                // PriceProductType comes from the online-order license, falling back to
                // qrcode-order when that value is null or empty.
                var priceProduct = productONLIfNEOrderLicense?.PriceProductType;
                if (string.IsNullOrEmpty(priceProduct))
                {
                    priceProduct = productQRCodeOrderLicense?.PriceProductType;
                }
                subscription.Add(new SubscriptionProductResp { ProductCode = "online-order", PriceProductType = priceProduct });
            }

            //crm
            ProductLicense productCRMLicense = organizationLicense.GetProductLicense("crm");
            if (productCRMLicense != null && productCRMLicense.LicenseCount > 0)
            {
                subscription.Add(new SubscriptionProductResp { ProductCode = "crm", PriceProductType = productCRMLicense.PriceProductType });
            }

            ProductLicense productSmartPos=organizationLicense.GetProductLicense("ralvario-pos");
            if (productSmartPos != null)
            {
                subscription.Add(new SubscriptionProductResp { ProductCode = "ralvario-pos", PriceProductType = productSmartPos.PriceProductType });
            }

            return subscription;
        }

        /// <summary>
        /// Checks the staff password and issues a one-day token with permissions and subscriptions.
        /// ConfigType is returned on both success and failure, and is 0 when no organization
        /// setting exists. Unlike Login, this sets neither ExpireUtcTime nor UserName.
        /// </summary>
        public LoginResp LoginProxy(LoginProxyReq loginReq)
        {
            AccessMenu accessMenu = AccessMenuService.GetById(loginReq.UserName);

            var organizationSetting = OrganizationSettingService.GetById(RequestContext.BranchId, RequestContext.MerchantId);
            int configType = 0;
            if (organizationSetting != null)
            {
                configType = organizationSetting.ConfigType;
            }
            if (accessMenu != null && accessMenu.AccountEnabled && accessMenu.SecureCode == loginReq.Password)
            {
                string key = ConstantManager.GetTokenKey();
                string username = loginReq.UserName;
                long expireTime = DateTimeOffset.UtcNow.AddDays(1).UtcTicks;
                string token = JwtHelper.CreateUserJWT(username, expireTime, key);
                return new LoginResp { LoginResult = true, LoginMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Common_Operation_Success_Msg), Token = token, Permissions = ListUserPermissions(accessMenu),Subscriptions= ListSubscription(),ConfigType= configType };
            }
            return new LoginResp { LoginResult = false, LoginMsg = QuokkaMessage.GetMessage(QuokkaMessageType.Invoice_Transfer_VerifyOpName) , ConfigType = configType };
        }

        /// <summary>
        /// Fetches a reservation token from the gateway. On failure only LoginResult false and
        /// ConfigType are set; on success the gateway DTO is mapped onto the response.
        /// </summary>
        public GatewayTokenResp GatewayToken()
        {
            var organizationSetting = OrganizationSettingService.GetById(RequestContext.BranchId, RequestContext.MerchantId);
            int configType = 0;
            if (organizationSetting != null)
            {
                configType = organizationSetting.ConfigType;
            }
            var result = GatewayService.GetGatewayReservationToken();

            if (!result.isSuccess())
            {
                return new GatewayTokenResp { LoginResult = false, ConfigType= configType};
            }

            GatewayTokenResp gatewayTokenResp = EntityUtils.Mapper<Ralvario.Quokka.Online.Service.Dommain.Gateway.GatewayTokenDTO, GatewayTokenResp>(result.Data);
            gatewayTokenResp.LoginResult = true;
            gatewayTokenResp.ConfigType = configType;
            return gatewayTokenResp;
        }

        /// <summary>
        /// This method and the next two return the service results unchanged.
        /// </summary>
        public Ralvario.Infrastructure.Common.Entities.RespMessage<object> SendVerifyCode(SendVerifyCodeCommand command)
        {
            return AuthService.SendVerifyCode(command);
        }

        public Ralvario.Infrastructure.Common.Entities.RespMessage<Ralvario.Quokka.Online.Service.Dommain.Gateway.GatewayLoginDTO> GatewayLogin(string userName,string password)
        {
            return GatewayService.Login(userName, password);
        }

        public Ralvario.Infrastructure.Common.Entities.RespMessage<Ralvario.Infrastructure.Common.Entities.ItemListRecord<Ralvario.Quokka.Online.Service.Dommain.Gateway.GatewayMerchantDTO>> ListBranch()
        {
            return GatewayService.ListBranch();
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <remarks>
        /// 接口暂时提供给HidePin搜索用户使用
        /// </remarks>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public Ralvario.Quokka.Employee.Service.Domain.Entity.AccessMenu ValidateUserByPassword(string username, string password)
        {
            // Throws a MessageException instead of returning false, so callers receive the account
            // only after a correct password.
            var accessMenu = this.AccessMenuService.GetById(username);
            if (accessMenu == null || !accessMenu.AccountEnabled || accessMenu.SecureCode != password)
            {
                throw new Ralvario.Quokka.Common.MessageException("The account password is incorrect.");
            }

            return accessMenu;
        }
    }
}
