/*
 * Decides whether an email address can be used by checking its form and then asking DNS whether
 * its domain has mail exchanger records. The DNS query is waited on synchronously, so the call
 * blocks until the lookup finishes. Any failure of the lookup is logged and treated as an invalid
 * address.
 */
using PrinoTia.Model.Providers.Interfaces;
using AbLog.Commons.Interfaces;
using System;
using System.Linq;
using System.Threading;
using DnsClient;
using DnsClient.Protocol;

namespace PrinoTia.Model.Providers
{
    public class EmailValidationProvider : IEmailValidationProvider
    {
        private IAbLog _logger;

        public EmailValidationProvider(IAbLog logger)
        {
            _logger = logger;
        }


        public bool IsEmailValid(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            if (!email.Contains("@") || !email.Contains("."))
                return false;

            var dotFound = false;
            
            // get user and host
            var host = false;
            // Scans from the end and stops once both a dot and an @ have been seen.
            for (var i = email.Length - 1; i >= 0; --i)
            {
                
                if (dotFound == false)
                    dotFound = email[i].Equals('.');
                if (email[i] == '@')
                    host = true;

                if (dotFound && host)
                    break;
            }

            if (dotFound && host)
            {
                try
                {
                    // An address with more than one @ splits into more than two parts and is
                    // rejected; the part after the @ is the domain queried.
                    var emailParts = email.Split('@');
                    if (emailParts == null || emailParts.Length != 2)
                        return false;

                    var lookupClient = new LookupClient();
                    var result = lookupClient.QueryAsync(emailParts[1], QueryType.MX, QueryClass.IN, CancellationToken.None).Result;
                    var records = result.Answers.MxRecords();
                    var mxRecords = records as MxRecord[] ?? records.ToArray();

                    // At least one MX record means the address is valid; a domain without any MX
                    // record is rejected.
                    if (mxRecords != null && mxRecords.Count() > 0)
                    {
                        return true;
                    }

                    return false;
                }
                catch (Exception exc)
                {
                    _logger.Error("Something went wrong during DNS lookup:", exc);
                    return false;
                }
            }

            return false;
        }
    }
}
