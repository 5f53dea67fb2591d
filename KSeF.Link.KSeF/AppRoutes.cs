namespace KSeF.Link.KSeF
{
    /// <summary>
    /// Routes of the KSeF API v1, relative to the environment's base address.
    /// </summary>
    internal static class AppRoutes
    {
        public const string AuthorisationChallenge = "online/Session/AuthorisationChallenge";
        public const string AuthorisationToken = "online/Session/InitToken";
        public const string AuthorisationSigned = "online/Session/InitSigned";
        public const string Session = "online/Session";
        public const string SessionStatus = "online/Session/Status";
        public const string Invoice = "online/Invoice";
        public const string PaymentIdentifier = "online/Payment/Identifier";
        public const string GenerateToken = "online/Credentials/GenerateToken";
        public const string CredentialGrant = "online/Credentials/Grant";
        public const string CredentialRevoke = "online/Credentials/Revoke";
        public const string CredentialRevokeToken = "online/Credentials/RevokeToken";
        public const string CredentialQuery = "online/Query/Credential/Sync";
        public const string InternalId = "online/Session/Generate/InternalIdentifier";
        public const string GetUpo = "common/Status";
    }

    /// <summary>
    /// Media types of the request bodies.
    /// </summary>
    internal static class HttpMethodRequest
    {
        public const string Interactive = "application/json";
        public const string Query = "application/json";
    }

    /// <summary>
    /// The subjectType values of an invoice query.
    /// </summary>
    internal static class InvoiceTypeRequest
    {
        public const string Subject1 = "subject1";
        public const string Subject2 = "subject2";
        public const string Subject3 = "subject3";
        public const string SubjectAuthorized = "subjectAuthorized";
    }

    internal static class AppSettings
    {
        /// <summary>
        /// The type values of an identifier: a company NIP, a person (PESEL), another subject (NIP), a token.
        /// </summary>
        internal static class IdentifierDefinition
        {
            public const string IdentifierType = "onip";
            public const string PersonIdentifierFizycznej = "pesel";
            public const string PersonIdentifierNiefizycznej = "nip";
            public const string IdentifierToken = "token";
        }
    }

    internal static class ExceptionErrors
    {
        public const string StatusChallengeEmpty = "KSeF returned no authorisation challenge.";
    }
}
